/*
 * Scrolls a credits roll upward while the screen is displayed. Start builds the GUI styles and the
 * list of Credit entries, and DrawGUI lays the entries out inside a tall rectangle whose y follows
 * progress. Update lowers progress each frame at a rate set by height and totalTime.
 * BackToMainMenu puts progress back to its start value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class CreditsText : GUIScreen {
  public float progress;
  private Rect creditsRect;
  private GUIStyle creditsStyle;
  private GUIStyle titleStyle;
  private GUIStyle singleTitleStyle;
  private GUIStyle singleCreditStyle;
  private List<Credit> credits;

  int height = 2100;

  public float totalTime = 10.0f;
  public bool arePlaying = true;

  void Start() {
    depth -= 2;

    credits = new List<Credit>();
    creditsStyle = new GUIStyle(skin.GetStyle("ButtonNormal"));
    creditsStyle.fontSize = 56;
    creditsStyle.alignment = TextAnchor.MiddleLeft;

    titleStyle = new GUIStyle(creditsStyle);
    titleStyle.fontSize = 40;
    titleStyle.alignment = TextAnchor.MiddleRight;

    singleTitleStyle = new GUIStyle(titleStyle);
    singleTitleStyle.alignment = TextAnchor.MiddleCenter;

    singleCreditStyle = new GUIStyle(singleTitleStyle);
    singleCreditStyle.fontSize = 56;

    // This is set after singleCreditStyle was copied, so only the centered titles turn red and the
    // centered names keep the button color.
    singleTitleStyle.normal.textColor = Color.red;

    // The roll starts 400 px above targetHeight and moves up from there; BackToMainMenu resets it
    // to the same value.
    progress = targetHeight - 400;
    creditsRect = new Rect(203, progress, 700, height);

    AddCredits();
  }

  void AddCredits() {
    credits.Add(new Credit("Networking System", new string[] { "Alex Morrow" }));
    credits.Add(new Credit("Procedural Generation", new string[] { "Sam Ridley" }));
    credits.Add(new Credit("Art Direction", new string[] { "Jordan Vale" }));
    credits.Add(new Credit("User Interface", new string[] { "Casey Lund" }));

    // Every entry here passes a string array, so singleCredit stays false and each one is drawn by
    // the centered branch of DrawCredit.
    credits.Add(new Credit("Programmers", new string[] { "Alex Morrow", "Sam Ridley", "Casey Lund", "Jordan Vale" }));
    credits.Add(new Credit("Artists", new string[] { "Riley Hart", "Drew Tamsin", "Morgan Ellis", "Quinn Harlow", "Jordan Vale", "Taylor Brook" }));
    credits.Add(new Credit("Room Design", new string[] { "Jamie Holt", "Robin Ash", "Drew Tamsin", "Sam Ridley", "Avery Stone", "Parker Wren", "Jordan Vale" }));
    credits.Add(new Credit("Music", new string[] { "Casey Lund" }));
    credits.Add(new Credit("Sound Effects", new string[] { "Jordan Vale" }));
  }

  public override void Render() {
    DrawGUI();
  }

  protected override void DrawGUI() {
    GUILayout.BeginArea(creditsRect);
    GUILayout.BeginVertical();

    foreach (Credit credit in credits) {
      DrawCredit(credit);
      GUILayout.Space(60);
    }

    GUILayout.EndVertical();
    GUILayout.EndArea();

    // The new y is applied after drawing, so the moved position shows on the next GUI pass.
    creditsRect.y = progress;
  }

  void DrawCredit(Credit c) {
    // Flagged entries put a right-aligned title, 300 px wide, beside a stacked column of names;
    // the others stack a centered title over centered names.
    if (c.singleCredit) {
      GUILayout.BeginHorizontal();
      GUILayout.Label(c.title.ToUpper(), titleStyle, GUILayout.Width(300));
      GUILayout.Space(25);
      GUILayout.BeginVertical();

      foreach (string name in c.names) {
        GUILayout.Label(name, creditsStyle);
        GUILayout.Space(10);
      }

      GUILayout.EndVertical();
      GUILayout.EndHorizontal();

    } else {
      GUILayout.Label(c.title.ToUpper(), singleTitleStyle);
      GUILayout.Space(10);

      GUILayout.BeginVertical();
      foreach (string name in c.names) {
        GUILayout.Label(name, singleCreditStyle);
        GUILayout.Space(10);
      }

      GUILayout.EndVertical();
    }
  }

  IEnumerator BackToMainMenu() {
    // The reset waits until the Disable coroutine has finished, so the next display starts the
    // roll from its top position.
    yield return StartCoroutine(Disable(0.3f));
    progress = targetHeight - 400;
  }

  void Update() {
    if (displayed)
      progress -= (height * Time.deltaTime) / totalTime;

    if (progress < -height)
      arePlaying = false;
  }
}

class Credit {
  public string title;
  public List<string> names;
  public bool singleCredit;

  public Credit(string title, string name) : this(title, new string[] { name }) {
    singleCredit = true;
  }

  /// <summary>
  /// The names are copied into a new list, so later changes to the caller's sequence don't reach
  /// the entry.
  /// </summary>
  public Credit(string title, IEnumerable<string> names) {
    this.title = title;
    this.names = new List<string>();

    foreach (string name in names)
      this.names.Add(name);
  }
}
