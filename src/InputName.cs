/*
 * Shows a name-entry panel with localized labels, prefilled with the saved player name; on confirm
 * a non-empty name is saved and the avatar chooser replaces this panel.
 */
using MellaTor.NgonNgu;
using UnityEngine;
using UnityEngine.UI;

public class InputName : MonoBehaviour {
	public InputField inputName;
	public GameObject ChonAvatar;
	public Text WelcomeText,InputFieldText, ButtonText, NoteText;
	void OnEnable()
	{
		string s = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("playerName") ;
		if(s != string.Empty)
		{
			inputName.text = s;
		}
		WelcomeText.text = NgonNguFactory.Instance.Welcome;
		InputFieldText.text = NgonNguFactory.Instance.EnterHere;
		ButtonText.text = NgonNguFactory.Instance.ButtonNext;
		NoteText.text = NgonNguFactory.Instance.MaximumCharacterName;
	}
	public void SavePlayerName()
	{

		// Only an empty field is refused; any other text, including spaces, is saved as typed.
		if( inputName.text != string.Empty)
		{
			ChonAvatar.SetActive(true);
			gameObject.SetActive(false);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("playerName",inputName.text );
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
		}
		else
		{
			NotiBoard.FadeText(NgonNguFactory.Instance.NameNotBlank);
		}
	}
	
}
