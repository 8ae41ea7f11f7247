/// <summary>
/// Plays the accident cutscene for delay seconds with cutscene 5's music, then enables the picking
/// spot and shows the objective.
/// </summary>
public class AccidentHandler : ScenarioCutScene {

	/// <summary>
	/// A static event, shared by all instances.
	/// </summary>
	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;

	protected override void SetMusic(bool play)
	{
		SoundManager.instance.SetCutScene5(play);
	}

	protected override void RaiseObjective()
	{
		if (ShowLevelObjective != null)
			ShowLevelObjective();
	}
}
