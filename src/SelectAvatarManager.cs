/*
 * Drives the avatar picker: enabling it fills the grid with one item per avatar sprite, SetAvatar
 * marks the tapped item and remembers its sprite name, and SaveAvatar stores that sprite's index
 * in prefs, closes the panel and, on a first run, grants the starting xu when the welcome dialog
 * closes. Instance points at the most recently enabled picker.
 */
using MellaTor.NgonNgu;
using UnityEngine;
using UnityEngine.UI;

public class SelectAvatarManager : MonoBehaviour
{
    private static SelectAvatarManager _instance;
    Config.Parameters _parameter = new Config.Parameters();
    public Text Title,Button;
    public GameObject contentElement;
    public GameObject avatarElement;
    public GameObject borderAvatarElement;
    private string nameAvatar;
    private GameObject lastAvatarElement;
    public static SelectAvatarManager Instance
    {
        get
        {
            // Falls back to a scene search when no picker has been enabled yet; if none exists it
            // logs an error and returns null.
            if (_instance == null)
            {
                _instance = FindObjectOfType<SelectAvatarManager>();
                if (_instance == null)
                {
                    Debug.LogError("Try to get CheckClick Instance but it don't have!");
                }
            }
            return _instance;
        }
    }

    #region UnityEvent

    /// <summary>
    /// Makes the enabled object the instance. The first enable adds the avatar items to the
    /// content.
    /// </summary>
    private void OnEnable()
    {
        _instance = this;
        Title.text = NgonNguFactory.Instance.SelectAvatar;
        Button.text = NgonNguFactory.Instance.Start;
        
        Sprite[] avatarSprites = AvatarSprites.GetSprites();
        // lastAvatarElement stays null only until the first enable, so the items are built once
        // and not duplicated on later enables.
        if (lastAvatarElement == null)
        for (int i = 0; i < avatarSprites.Length; i++)
        {
            Sprite spriteAvatar = avatarSprites[i];
            GameObject avatar = Instantiate(avatarElement, contentElement.transform, false);
            avatar.GetComponent<Image>().sprite = spriteAvatar;
            avatar.transform.localScale = Vector3.one;

            // The first item becomes the starting selection that SetAvatar later resets to opaque.
            if (lastAvatarElement == null)
            {
                lastAvatarElement = avatar;
            }
        }

        borderAvatarElement.SetActive(false);
    }

    #endregion

    #region Function

    public void SetAvatar(GameObject avatarElement)
    {
        // Needs OnEnable to have run with at least one sprite, since lastAvatarElement is used
        // below; SaveAvatar matches this name against the sprite names.
        nameAvatar = avatarElement.GetComponent<Image>().sprite.name;

        // The previous avatar goes back to opaque; the chosen one, even when it is the same,
        // turns half see-through (alpha 150).
        lastAvatarElement.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        avatarElement.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
        borderAvatarElement.transform.localPosition = avatarElement.transform.localPosition;
        lastAvatarElement = avatarElement;
        borderAvatarElement.SetActive(true);
    }

    public void SaveAvatar()
    {
        if (nameAvatar != null)
        {
            Sprite[] avatarSprites = AvatarSprites.GetSprites();
            for (int i = 0; i < avatarSprites.Length; i++)
            {
                // The first sprite with a matching name wins; if none matches, no index is stored
                // but the panel still closes.
                if (avatarSprites[i].name == nameAvatar)
                {
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("nameAvatar", i);
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
                    break;
                }
            }

            this.gameObject.SetActive(false);

            if (Switcher.Get("first_run"))
            {
                NotiBoard.OpenNoti(NgonNguFactory.Instance.FirstPlay+ " " + _parameter.FirstSalary + " "+ NgonNguFactory.Instance.Currency , NgonNguFactory.Instance.Congratulation, () =>
                {
                    // Sets playerXu to FirstSalary rather than adding to it, and first_run is
                    // cleared only when the dialog closes.
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetLong("playerXu", _parameter.FirstSalary);
                    Switcher.Set("first_run", false);
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
                });
            }

        }
        else
        {
            NotiBoard.FadeText(NgonNguFactory.Instance.PleaseSelectAvatar);
        }
    }

    #endregion
}
