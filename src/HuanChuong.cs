/*
 * Works out which medals a player holds from saved xu, play time, video time and earlier awards,
 * then a coroutine announces each medal not yet announced, one dialog at a time, marks it in prefs
 * and adds its icon to MedalContent. Awake runs PrefsInit first so the prefs key is set before any
 * read. Click handlers are attached only after every icon exists and the content is shown again.
 */
using System.Collections;
using System.Collections.Generic;
using MellaTor.NgonNgu;
using UnityEngine;
using UnityEngine.UI;

public class HuanChuong : MonoBehaviour {

	public GameObject MedalContent;
	/// <summary>
	/// Filled by KiemTraHuanChuong before the coroutine reads it; its order decides the order of
	/// announcements and icons.
	/// </summary>
	List<MedalType> _listHuanChuong = new List<MedalType>();
	/// <summary>
	/// Maps each spawned icon to its medal so the click handlers know which details to show.
	/// </summary>
	private Dictionary<GameObject, MedalType> _listMedalObject = new Dictionary<GameObject, MedalType>();
	private bool initAction;

	void Awake()
	{
		DeviceUniqueIdentifier.PrefsInit();
		KiemTraHuanChuong();
		StartCoroutine(TraoHuanChuong());
	}

	IEnumerator TraoHuanChuong()
    {
		// Kept hidden while dialogs are open and icons are spawned, and shown again after the last
		// one.
		MedalContent.SetActive(false);
        for (int i = 0; i < _listHuanChuong.Count; i++)
		{
			var h = _listHuanChuong[i];
			// A stored 0 means the medal was never announced; the dialog's close callback writes
			// 1.
			bool isNew = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(h.ToString()) == 0;
			
			if(isNew)
			{
				NotiBoard.OpenNoti(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("playerName") + " "+ NgonNguFactory.Instance.ReceivedMedal + " \n<b>"+ MedalTypeName(h) + "</b>\n " + NgonNguFactory.Instance.ReceivedMedalReason + " "+ MedalTypeRequirement(h),NgonNguFactory.Instance.Congratulation,()=>{
					isNew = false;
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(h.ToString(), 1);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
				});
			}
			// For an already announced medal isNew is false and this passes at once; otherwise it
			// waits for the dialog's close callback.
			yield return new WaitUntil(()=> !isNew);
            GameObject prefab = Resources.Load<GameObject>("Prefab/Medal");
			GameObject medalObj = Instantiate<GameObject>(prefab);
            medalObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Medals/" + MedalTypeSpriteName(h));
            medalObj.transform.SetParent(MedalContent.transform, false);
            // Each new icon moves to the front, so the last medal in the list appears first.
            medalObj.transform.SetAsFirstSibling();
			
			_listMedalObject.Add(medalObj, h);
			
		}

		 MedalContent.SetActive(true);

		SetClickMedals();
	}

	void KiemTraHuanChuong()
	{
		long xuGet = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("playerXu");
		// Thresholds are cumulative: 5000000000000 xu passes the first two checks and adds both
		// ConBacHangBet and ConBacHangBa.
		if(xuGet >100000000000)
		{
			_listHuanChuong.Add(MedalType.ConBacHangBet);
		}

		if(xuGet >1000000000000)
		{
			_listHuanChuong.Add(MedalType.ConBacHangBa);
		}

		if(xuGet >10000000000000)
		{
			_listHuanChuong.Add(MedalType.ConBacHangNhi);
		}

		if(xuGet >100000000000000)
		{
			_listHuanChuong.Add(MedalType.ConBacHangNhat);
		}

		float wVideo = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("timeWatchVideo");
		float pTime = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("timePlayer");
		// 1*24*3600 is 86400 and 5*24*3600 is 432000; play time and video time must both exceed
		// their limits.
		if(pTime > 1*24*3600f && wVideo > 500.0f)
		{
			_listHuanChuong.Add(MedalType.BacDauBoiTinhHangNhi);
		}

		if(pTime > 5*24*3600f && wVideo > 5000.0f)
		{
			_listHuanChuong.Add(MedalType.BacDauBoiTinhHangNhat);
		}
		MedalType[] values = (MedalType[])System.Enum.GetValues(typeof(MedalType));

        // Adds every medal marked 1 in prefs, so an announced medal stays listed even if xu or
        // time later falls below its limit; Contains keeps each medal in the list once.
        foreach (var t in values)
        {

            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(t.ToString()) == 1 && !_listHuanChuong.Contains(t))
            {
                _listHuanChuong.Add(t);
            }
        }
	}

	void SetClickMedals()
    {
        // initAction keeps the listeners from being added a second time.
        if (!initAction && MedalContent.activeSelf)
        {
		    foreach (var medal in _listMedalObject)
		    {
			    medal.Key.GetComponent<Button>().onClick.AddListener(
				    () =>
				    {
					    ShowThongTin(medal.Value);
				    });
		    }
            initAction = true;
        }
	}

	void ShowThongTin(MedalType m)
	{
		NotiBoard.OpenNoti("<b>" + MedalTypeName(m)+"</b> "+ MedalTypeInfo(m) +  "\n" + NgonNguFactory.Instance.Requirement + ": " + MedalTypeRequirement(m) +" <b>\n(" + NgonNguFactory.Instance.Awarded + ")</b>",NgonNguFactory.Instance.Medal, null);
	}

	


	private string MedalTypeSpriteName(MedalType m)
    {
        switch (m)
        {
            case MedalType.ConBacHangBet:
                return "conbacbet";
            case MedalType.ConBacHangBa:
                return "conbac3";
            case MedalType.ConBacHangNhi:
                return "conbac2";
            case MedalType.ConBacHangNhat:
                return "conbac1";
			case MedalType.BacDauBoiTinhHangNhi:
                return "bacdauboitinh2";
			case MedalType.BacDauBoiTinhHangNhat:
                return "bacdauboitinh1";
            default:
                return string.Empty;
        }
    }

	/// <summary>
	/// Names, infos and requirements come from the language factory, keyed by the enum's integer
	/// value.
	/// </summary>
	private string MedalTypeName(MedalType m)
    {
        return NgonNguFactory.Instance.MedalName((int)m);
    }

		private string MedalTypeInfo(MedalType m)
    {
        return NgonNguFactory.Instance.MedalInfos((int)m);
    }

		private string MedalTypeRequirement(MedalType m)
    {
        return NgonNguFactory.Instance.MedalRequirement((int)m);
    }
}
