/// <summary>
/// Plays the beating of an innocent cutscene for delay seconds with cutscene 4's music, then enables the picking
/// spot and shows the objective.
/// </summary>
public class BeatingInnocenthandler : ScenarioCutScene {

	/// <summary>
	/// A static event, shared by all instances.
	/// </summary>
	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;

	protected override void SetMusic(bool play)
	{
		SoundManager.instance.SetCutScene4(play);
	}

	protected override void RaiseObjective()
	{
		if (ShowLevelObjective != null)
			ShowLevelObjective();
	}
}
