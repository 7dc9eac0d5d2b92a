/// <summary>
/// Indices into Global.ftueEventCalled (29 slots). Slots 0, 3, 4, 7 and 14 are already taken by
/// literal indices elsewhere, so a new member must not use them.
/// </summary>
public enum FTUEEvent {
	New_High_Score = 1
}
