/*
 * Runs the objective dialog. It plays the dialog sound when it starts and shows the text given to
 * SetObjectiveText. On OK it restores normal time scale and raises ShowControls, passing its own
 * GameObject to the listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDialogueHandler : MonoBehaviour
{
	#region CustomMembers

	private string objectiveText;


	public Text objectiveTextField;

	#endregion

	#region EventsCreation

	public delegate void ShowGamePlayControls(GameObject dialogueReference);

	public static event ShowGamePlayControls ShowControls;

	#endregion

	#region UnityCallbackFunctions

	void Start ()
	{
		SoundManager.instance.PlayDialogueBoxSound ();
	}

	#endregion

	#region CallbackFunctions

	public void SetObjectiveText(string text)
	{
		objectiveText = text;
		objectiveTextField.text = objectiveText;
	}

	public void OkButtonClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();
		Time.timeScale = 1;
		if (ShowControls != null) {
			ShowControls (gameObject);
		}
	}

	#endregion
}
