/*
 * Adds selection and activation state to GuiObject, refreshed once per frame in Update from two
 * replaceable predicates: by default, mouse-over and left button held. The Old flags lag one
 * Update behind, so the Down and Up properties report a change for a single frame. Select and
 * Activate pin the state until Deselect or Deactivate.
 */
using UnityEngine;

public abstract class GuiSelectable : GuiObject {
	#region DELEGATES
	public delegate bool Criteria(GuiSelectable self);
	#endregion
	
	#region PRIVATE_FIELDS
	private bool selected;
	private bool selectedOld;
	private bool activated;
	private bool activatedOld;
	
	private bool manualSelect;
	private bool manualActivate;
	#endregion
	
	#region FUNC POINTERS
	/// <summary>
	/// Replaceable tests used by Update; each receives this element.
	/// </summary>
	public Criteria GetSelected;
	public Criteria GetActive;
	#endregion
	
	#region PROP ACCESSORS
	public bool IsSelected {
		get { return this.selected; }
	}
	
	public bool IsSelectedDown {
		get { return this.selected && !this.selectedOld; }
	}
	
	public bool IsSelectedUp {
		get { return !this.selected && this.selectedOld; }
	}
	
	public bool IsActive {
		get { return this.activated; }
	}
	
	public bool IsActiveDown {
		get { return this.activated && !this.activatedOld; }
	}
	
	public bool IsActiveUp {
		get { return !this.activated && this.activatedOld; }
	}
	#endregion
	
	#region PUBLIC METHODS	
	public void Select() {
		this.manualSelect = true;
		this.selfSelect();
	}
	
	public void Deselect() {
		this.manualSelect = false;
		this.selfDeselect();
	}
	
	private void selfSelect() {
		this.selected = true;
	}
	
	private void selfDeselect() {
		this.selected = false;
	}
	
	/// <summary>
	/// Activating also selects, because Update evaluates activation only while selected; both
	/// states are then pinned.
	/// </summary>
	public void Activate() {
		this.manualActivate = true;
		this.Select();
		this.selfActivate();
	}
	
	public void Deactivate() {
		this.manualActivate = false;
		this.Deselect();
		this.selfDeactivate();
	}
	
	private void selfActivate() {
		this.activated = true;
	}
	
	private void selfDeactivate() {
		this.activated = false;
	}
	#endregion
	
	#region CONSTRUCTOR
	public GuiSelectable(Vector2 size, Vector2 position, GUIStyle style) : base(size, position, style) {
		this.GetSelected = new Criteria(DefaultSelected);
		this.GetActive = new Criteria(DefaultActive);
	}
	#endregion
	
	#region INTERNAL METHODS
	private bool DefaultSelected(GuiSelectable self) {
		return self.ContainsScreenPoint(Input.mousePosition);
	}
	
	private bool DefaultActive(GuiSelectable self) {
		return Input.GetMouseButton(0);
	}
	#endregion
	
	#region OVERRIDES
	public override void Update () {
		//Selected
		if(this.selected && !this.selectedOld) {
			selectedOld = true;
		} else if(!this.selected && this.selectedOld) {
			this.selectedOld = false;
		}
		
		if(!this.manualSelect && this.GetSelected(this) && !this.selected) {
			this.selfSelect();
		} else if(!this.manualSelect && !this.GetSelected(this)) {
			this.selfDeselect();
		}
		
		//Activated
		if(this.IsSelected) {
			if(this.activated && !this.activatedOld) {
				this.activatedOld = true;
			} else if(!this.activated && this.activatedOld) {
				this.activatedOld = false;
			}
			
			if(!this.manualActivate && this.GetActive(this)) {
				this.selfActivate();
			} else if(!this.manualActivate) {
				this.selfDeactivate();
			}
		}		
	}
	#endregion
}
