/*
 * Defines the abstract base for every drawable element: a parent/child tree, a screen rectangle in
 * OGui's virtual GUI space, and tinting, rotation and drawing through the subclass's DrawObject.
 * Position and scale are stored relative to the parent. RecalculateArea combines them with the
 * summed ancestor positions and scales, the screen anchor point and the local anchor shift into
 * area, then cascades to the children. Each setter that changes geometry calls it, so area is
 * refreshed before Render or ContainsGuiPoint read it again. Grow, Shrink, ResetScale, FadeIn and
 * FadeOut run as coroutines on the OGui instance, with at most one resize and one fade running at
 * a time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class GuiObject {
	#region ENUMS
	/// <summary>
	/// Nine reference points on a 3x3 grid; the same values pick a point of the screen
	/// (ScreenAnchor) and a point of the element itself (LocalAnchor).
	/// </summary>
	public enum Anchor {
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		CenterLeft = 3,
		Center = 4,
		CenterRight = 5,
		BottomLeft = 6,
		BottomCenter = 7,
		BottomRight = 8
	};
	#endregion

	#region PRIVATE_MEMBERS
	private Color tintColor = new Color(1, 1, 1, 1);
	private float alpha = 1;
	/// <summary>
	/// Each holds the running resize or fade wrapper so that a new animation can stop the old one;
	/// null when none is running.
	/// </summary>
	private StoppableCoroutine resizing;
	private StoppableCoroutine fading;
	/// <summary>
	/// Target opacity set through Alpha; FadeIn eases toward it and FadeOut leaves it unchanged, so
	/// a fade-out followed by a fade-in restores it.
	/// </summary>
	public float setAlpha = 1;
	
	protected GuiObject parent;
	protected List<GuiObject> children;
	
	protected bool isVisible = true;
	
	protected GuiObject.Anchor screenAnchor;
	protected GuiObject.Anchor localAnchor;
	
	protected Vector2 screenAnchorOffset = Vector2.zero;
	protected Vector2 localAnchorOffset = Vector2.zero;
	
	protected Vector2 animationPosition = Vector2.zero;
	/// <summary>
	/// Cached sum of all ancestors' local positions, with the product of their scales below; the
	/// Parent setter resets both to zero and one on detach.
	/// </summary>
	protected Vector2 parentPosition = Vector2.zero;
	protected Vector2 localPosition = Vector2.zero;
	
	/// <summary>
	/// Extra multiplier driven by Grow, Shrink and ResetScale, kept apart from localScale so
	/// animating never overwrites the user's scale; children do not inherit it.
	/// </summary>
	protected Vector2 animationScale = Vector2.one;
	protected Vector2 parentScale = Vector2.one;
	protected Vector2 localScale = Vector2.one;
	protected Vector2 size = Vector2.one;
	
	/// <summary>
	/// Final rectangle in virtual GUI units with y growing downward, used for drawing and hit
	/// tests.
	/// </summary>
	protected Rect area = new Rect(0, 0, 0, 0);
	
	/// <summary>
	/// OGui keys its draw lists by this value and draws lower values first; a change takes effect
	/// on OGui's next Update, which moves the element to the matching list.
	/// </summary>
	public Int32 Depth;
	public float Rotation;
	public GUIStyle Style;
	#endregion

	#region ABSTRACT_INTERFACE
	public abstract void DrawObject();
	#endregion
	
	#region PROP_ACCESSORS	
	public GuiObject Parent {
		get { return this.parent; }
		// Reparents while keeping the element where it is on screen: on detach the cached parent
		// offset and scale are folded back into the local values, and on attach they are taken out
		// again. Example: a child at local (30,30) with scale 1 attached to a root parent at
		// (10,10) with scale 2 becomes local (20,20) with scale 0.5, so its area is unchanged.
		set {
			// If the new parent is currently a child of this element, that child first moves up to
			// this element's own parent, so the two never end up parenting each other.
			int index = this.children.IndexOf(value);
			if (index >= 0) {
				this.children[index].Parent = this.Parent;
			}

			if (this.parent != null) {
				this.parent.children.Remove(this);
				this.localScale = new Vector2(this.localScale.x * this.parentScale.x, this.localScale.y * this.parentScale.y);
				this.localPosition = this.localPosition + this.parentPosition;
				this.parentScale = Vector2.one;
				this.parentPosition = Vector2.zero;
			}
			
			this.parent = value;
			
			if (this.parent != null) {
				this.parent.children.Add(this);
				
				this.UpdateParentPosition();
				this.UpdateParentScale();
				
				// Divides by the inherited scale, so a zero component there gives an infinite
				// local scale.
				this.localScale = new Vector2(this.localScale.x / this.parentScale.x, this.localScale.y / this.parentScale.y);
				this.localPosition = this.localPosition - this.parentPosition;
			}
			
			this.RecalculateArea();
		}
	}
	
	public IEnumerable<GuiObject> Children {
		get { return this.children; }
	}
	
	/// <summary>
	/// Assigning Parent removes the child from this.children, so the children are copied to a stack
	/// first to avoid changing the list while iterating it; popping hands them to the new parent in
	/// reverse order, and with no parent they become roots.
	/// </summary>
	public void ChildrenToSiblings() {
		Stack<GuiObject> childrenStack = new Stack<GuiObject>();
		foreach(var child in this.children) {
			childrenStack.Push(child);
		}
		while (childrenStack.Count > 0) {
			childrenStack.Pop().Parent = this.Parent;
		}
		this.children.Clear();
	}
	
	public Color Tint {
		get { return this.tintColor; }
		// The alpha of the given color is replaced by the current Alpha, so opacity is controlled
		// only through Alpha and the fades.
		set {
			this.tintColor = value;
			this.tintColor.a = this.Alpha;
		}
	}
	
	public float Alpha {
		get { return this.alpha; }
		// Sets both the target and the current opacity; a running fade keeps writing alpha on its
		// following frames.
		set {
			setAlpha = value;
			this.alpha = this.setAlpha;
		}
	}
	
	public bool IsVisible {
		get { return this.isVisible; }
		// Propagates to the whole subtree, so a child hidden on its own is shown again when an
		// ancestor is made visible.
		set {
			this.isVisible = value;
			foreach (var child in this.children) {
				child.IsVisible = value;
			}
		}
	}
	
	public GuiObject.Anchor ScreenAnchor {
		get { return this.screenAnchor; }
		// OGui reassigns this with its current value when the screen size changes, to recompute
		// the offset from the new Width and Height.
		set {
			this.screenAnchor = value;
			this.screenAnchorOffset = this.getScreenOffset(value);
			this.RecalculateArea();
		}
	}
	
	/// <summary>
	/// Returns the chosen point of the virtual screen, where y grows downward, so the bottom
	/// anchors use Height. Example: with Width 1728 and Height 1080, Center gives (864, 540).
	/// </summary>
	private Vector2 getScreenOffset(Anchor anchor) {
		Vector2 offset = Vector2.zero;
		
		switch (anchor) {
		case Anchor.BottomLeft:
			offset = new Vector2(0, OGui.Height);
			break;
		case Anchor.BottomCenter:
			offset = new Vector2(OGui.Width / 2f, OGui.Height);
			break;
		case Anchor.BottomRight:
			offset = new Vector2(OGui.Width, OGui.Height);
			break;
		case Anchor.CenterLeft:
			offset = new Vector2(0, OGui.Height / 2f);
			break;
		case Anchor.Center:
			offset = new Vector2(OGui.Width / 2f, OGui.Height / 2f);
			break;
		case Anchor.CenterRight:
			offset = new Vector2(OGui.Width, OGui.Height / 2f);
			break;
		case Anchor.TopLeft:
			offset = new Vector2(0, 0);
			break;
		case Anchor.TopCenter:
			offset = new Vector2(OGui.Width / 2f, 0);
			break;
		case Anchor.TopRight:
			offset = new Vector2(OGui.Width, 0);
			break;
		}
		
		return offset;
	}
	
	public GuiObject.Anchor LocalAnchor {
		get { return this.localAnchor; }
		set {
			this.localAnchor = value;
			this.localAnchorOffset = this.getLocalOffset(value);
			this.RecalculateArea();
		}
	}
	
	/// <summary>
	/// Returns the shift that puts the chosen point of the element on its position; negative size
	/// fractions move the top-left corner up and left. Example: size (200,100) with Center gives
	/// (-100,-50).
	/// </summary>
	private Vector2 getLocalOffset(Anchor anchor) {
		Vector2 offset = Vector2.zero;
		
		switch (anchor) {
		case Anchor.BottomLeft:
			offset = new Vector2(0, -this.Size.y);
			break;
		case Anchor.BottomCenter:
			offset = new Vector2(-this.Size.x / 2, -this.Size.y);
			break;
		case Anchor.BottomRight:
			offset = new Vector2(-this.Size.x, -this.Size.y);
			break;
		case Anchor.CenterLeft:
			offset = new Vector2(0, -this.Size.y / 2);
			break;
		case Anchor.Center:
			offset = new Vector2(-this.Size.x / 2, -this.Size.y / 2);
			break;
		case Anchor.CenterRight:
			offset = new Vector2(-this.Size.x, -this.Size.y / 2);
			break;
		case Anchor.TopLeft:
			offset = new Vector2(0, 0);
			break;
		case Anchor.TopCenter:
			offset = new Vector2(-this.Size.x / 2, 0);
			break;
		case Anchor.TopRight:
			offset = new Vector2(-this.Size.x, 0);
			break;
		}
		
		return offset;
	}
	
	public Vector2 Position {
		get { return this.localPosition; }
		set {
			this.localPosition = value;
			this.RecalculateArea();
		}
	}
	
	public Vector2 Scale {
		get { return this.localScale; }
		set {
			this.localScale = value;
			this.RecalculateArea();
		}
	}
	
	public Vector2 Size {
		get { return this.size; }
	}
	#endregion
	
	#region CONSTRUCTOR
	/// <summary>
	/// The children list must exist before RecalculateArea runs, and reading OGui.Settings
	/// initializes OGui if needed. The element is not registered here; the OGui factory methods do
	/// that.
	/// </summary>
	public GuiObject(Vector2 size, Vector2 position, GUIStyle style) {
		this.children = new List<GuiObject>();
		
		this.size = size;
		this.Style = style;
		this.localPosition = position;
		
		this.screenAnchor = OGui.Settings.DefaultScreenAnchor;
		this.screenAnchorOffset = this.getScreenOffset(this.screenAnchor);
		this.localAnchor = OGui.Settings.DefaultLocalAnchor;
		this.localAnchorOffset = this.getLocalOffset(this.localAnchor);
		
		this.RecalculateArea();
	}
	#endregion
	
	#region RENDERING
	/// <summary>
	/// Called by OGui during Repaint, with GUI.matrix already set to the virtual-to-pixel scaling.
	/// </summary>
	public void Render() {
		if (this.IsVisible) {
			//Color the image accordingly
			this.tintColor.a = this.alpha;
			GUI.color = this.tintColor;
			
			// The pivot is the area corner minus the local anchor offset, converted to screen
			// pixels and flipped back to top-down y; the same rotation is undone after drawing so
			// that later elements are not turned.
			if(this.Rotation != 0) {
				GUIUtility.RotateAroundPivot(this.Rotation, AdjustForRotatePoint(OGui.GuiToScreenPoint(new Vector2(this.area.x, this.area.y) - this.localAnchorOffset)));
			}
			
			this.DrawObject();
			
			if(this.Rotation != 0) {
				GUIUtility.RotateAroundPivot(-this.Rotation, AdjustForRotatePoint(OGui.GuiToScreenPoint(new Vector2(this.area.x, this.area.y) - this.localAnchorOffset)));
			}
		}
	}
	#endregion
	
	#region STATUS_FUNCTIONS
	/// <summary>
	/// Called once per frame by OGui for every registered element; subclasses override it.
	/// </summary>
	public virtual void Update() {}

	public bool ContainsScreenPoint(Vector2 screenPoint) {
		return this.ContainsGuiPoint(OGui.ScreenToGuiPoint(screenPoint));
	}

	public bool ContainsScreenPoint(Vector3 screenPoint) {
		return ContainsGuiPoint(OGui.ScreenToGuiPoint(screenPoint));
	}
	
	public bool ContainsGuiPoint(Vector2 guiPoint) {
		// The point is rotated the other way around the anchor point, the pivot Render turns the
		// element about, so the unrotated rect can be tested.
		if (Rotation != 0.0) {
			guiPoint = RotatePoint(guiPoint, new Vector2(this.area.x, this.area.y) - this.localAnchorOffset, -this.Rotation);
		}
		return this.area.Contains(guiPoint);
	}
	
	/// <summary>
	/// Standard 2D rotation of point about origin by angle degrees. Example: (1,0) about (0,0) by
	/// 90 gives about (0,1).
	/// </summary>
	private Vector2 RotatePoint(Vector2 point, Vector2 origin, float angle) {
		Vector2 tempPoint = point - origin;
		float rotatedX = Mathf.Cos(angle * Mathf.Deg2Rad) * tempPoint.x - Mathf.Sin(angle * Mathf.Deg2Rad) * tempPoint.y;
		float rotatedY = Mathf.Sin(angle * Mathf.Deg2Rad) * tempPoint.x + Mathf.Cos(angle * Mathf.Deg2Rad) * tempPoint.y;
		point.Set(origin.x + rotatedX, origin.y + rotatedY);
		return point;
	}

	/// <summary>
	/// Flips y between bottom-up and top-down pixels, since GuiToScreenPoint returns bottom-up y.
	/// </summary>
	private Vector2 AdjustForRotatePoint(Vector2 point) {
		point.y = Screen.height - point.y;
		return point;
	}
	#endregion
	
	#region AREA_FUNCTIONS
	/// <summary>
	/// Position must come before scale, because UpdatePosition overwrites area.x/y and UpdateScale
	/// then adds its correction. Children are refreshed afterward because they read this element's
	/// Position and Scale.
	/// </summary>
	private void RecalculateArea() {
		this.UpdatePosition();
		this.UpdateScale();
		foreach (GuiObject child in this.children) {
			child.RecalculateArea();
		}
	}
	
	private void UpdatePosition() {
		this.UpdateParentPosition();
		// Own position plus ancestors' positions, the screen anchor point and the unscaled local
		// anchor shift.
		this.area.x = this.localPosition.x + this.parentPosition.x + this.screenAnchorOffset.x + this.localAnchorOffset.x;
		this.area.y = this.localPosition.y + this.parentPosition.y + this.screenAnchorOffset.y + this.localAnchorOffset.y;
	}
	
	/// <summary>
	/// Walks up the chain summing each ancestor's local Position; ancestors' anchor offsets are not
	/// included. With no parent the cached value is left as it is.
	/// </summary>
	private void UpdateParentPosition() {
		if (this.Parent != null) {
			GuiObject ancestor = this.Parent.Parent;
			this.parentPosition = this.Parent.Position;
			while (ancestor != null) {
				this.parentPosition += ancestor.Position;
				ancestor = ancestor.Parent;
			}
		}
	}
	
	private void UpdateScale() {
		this.UpdateParentScale();
		
		// Effective scale is local times inherited times animation.
		float scaleX = this.localScale.x * this.parentScale.x * this.animationScale.x;
		float scaleY = this.localScale.y * this.parentScale.y * animationScale.y;
		
		// Scales the local anchor shift so that the anchor point stays fixed as the size changes.
		// Example: width 100, Center anchor (shift -50), scale 2: area.x moves another -50, so the
		// element spans -100 to +100 around its position.
		this.area.x += this.localAnchorOffset.x * (scaleX - 1);
		this.area.y += this.localAnchorOffset.y * (scaleY - 1);
		
		this.area.width = this.size.x * scaleX;
		this.area.height = this.size.y * scaleY;
	}
	
	private void UpdateParentScale() {
		if (this.Parent != null) {
			GuiObject ancestor = this.Parent.Parent;
			this.parentScale = this.Parent.Scale;
			while (ancestor != null) {
				this.parentScale.x *= ancestor.Scale.x;
				this.parentScale.y *= ancestor.Scale.y;
				ancestor = ancestor.Parent;
			}
		}
	}
	#endregion
	
	#region COROUTINES
	/// <summary>
	/// Stops any running resize, starts the new one on the OGui instance and waits for it. The
	/// field is cleared afterward only if it still refers to this run, because a later call may
	/// have replaced it. Nothing happens unless the caller runs this with StartCoroutine.
	/// </summary>
	public IEnumerator Grow (float percent, float time) {
		if (this.resizing != null) {
			this.resizing.Stop();
		}
		StoppableCoroutine temp = new StoppableCoroutine(this.grow(percent, time));
		this.resizing = temp;
		yield return OGui.GetInstance().StartCoroutine(this.resizing);
		if (this.resizing == temp) {
			this.resizing = null;
		}
	}
	
	/// <summary>
	/// Eases animationScale from its current value to (1+percent) times it; for example, percent
	/// 0.5 from 1 goes to 1.5. The Vector2 is widened to Vector3 for Lerp and narrowed back on
	/// assignment.
	/// </summary>
	private IEnumerator grow (float percent, float time) {
		Timer t = new Timer(time);
		
		Vector3 start = this.animationScale;
		while (!t.IsFinished()) {
			this.animationScale = Vector3.Lerp(start, start * (1 + percent), LerpUtility.Spherical(t.Percent()));
			this.RecalculateArea();
			yield return 0;
		}
	}
	
	public IEnumerator Shrink (float percent, float time) {
		if (this.resizing != null) {
			this.resizing.Stop();
		}
		StoppableCoroutine temp = new StoppableCoroutine(this.shrink(percent, time));
		this.resizing = temp;
		yield return OGui.GetInstance().StartCoroutine(this.resizing);
		if (this.resizing == temp) {
			this.resizing = null;
		}
	}
	
	/// <summary>
	/// Here percent is the final factor, not a reduction: 0.5 halves the current scale and 1 leaves
	/// it as it is.
	/// </summary>
	private IEnumerator shrink (float percent, float time) {
		Timer t = new Timer(time);
		
		Vector3 start = this.animationScale;
		while (!t.IsFinished()) {
			this.animationScale = Vector3.Lerp(start, start * percent, LerpUtility.Spherical(t.Percent()));
			this.RecalculateArea();
			yield return 0;
		}
	}
	
	public IEnumerator ResetScale(float time) {
		if (this.resizing != null) {
			this.resizing.Stop();
		}
		StoppableCoroutine temp = new StoppableCoroutine(this.resetScale(time));
		this.resizing = temp;
		yield return OGui.GetInstance().StartCoroutine(this.resizing);
		if (this.resizing == temp) {
			this.resizing = null;
		}
	}
	
	/// <summary>
	/// The loop ends on the call where the timer first reports finished without applying that
	/// frame, so the exact value of one is set afterward.
	/// </summary>
	private IEnumerator resetScale(float time) {
		Timer t = new Timer(time);
		
		Vector3 start = this.animationScale;
		while (!t.IsFinished()) {
			this.animationScale = Vector3.Lerp(start, Vector3.one, LerpUtility.Spherical(t.Percent()));
			this.RecalculateArea();
			yield return 0;
		}
		this.animationScale = Vector3.one;
		this.RecalculateArea();
	}
	
	/// <summary>
	/// Same stop, start, wait and clear pattern as Grow, but on the separate fading slot, so a fade
	/// and a resize can run together.
	/// </summary>
	public IEnumerator FadeIn (float time) {
		if (this.fading != null) {
			this.fading.Stop();
		}
		StoppableCoroutine temp = new StoppableCoroutine(this.fadeIn(time));
		this.fading = temp;
		yield return OGui.GetInstance().StartCoroutine(this.fading);
		if (this.fading == temp) {
			this.fading = null;
		}
	}
	
	/// <summary>
	/// Eases from the current alpha toward setAlpha. No area update is needed because Render reads
	/// alpha every frame.
	/// </summary>
	private IEnumerator fadeIn (float time) {
		Timer t = new Timer(time);
		
		float start = this.alpha;
		while (!t.IsFinished()) {
			this.alpha = Mathf.Lerp(start, this.setAlpha, LerpUtility.Spherical(t.Percent()));
			yield return 0;
		}
	}
	
	public IEnumerator FadeOut (float time) {
		if (this.fading != null) {
			this.fading.Stop();
		}
		StoppableCoroutine temp = new StoppableCoroutine(this.fadeOut(time));
		this.fading = temp;
		yield return OGui.GetInstance().StartCoroutine(this.fading);
		if (this.fading == temp) {
			this.fading = null;
		}
	}
	
	/// <summary>
	/// Eases toward zero while setAlpha is left alone, so a later FadeIn returns to it.
	/// </summary>
	private IEnumerator fadeOut (float time) {
		Timer t = new Timer(time);
		
		float start = this.alpha;
		while (!t.IsFinished()) {
			this.alpha = Mathf.Lerp(start, 0, LerpUtility.Spherical(t.Percent()));
			yield return 0;
		}
	}
	#endregion
}
