/*
 * Sound toggle. It reads the saved setting (on by default), applies it as the global AudioListener
 * volume, saves it back and shows the "off" marker while muted. Each click flips the setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {
  public GameObject off;

  bool isSound;

  static string PREF_SOUND = "sound";

  void Start() {
    // A missing key returns 1, so sound starts on.
    isSound = PlayerPrefs.GetInt(PREF_SOUND, 1) == 1;
    CalcVolume();
    GetComponent<Button>().onClick.AddListener(() => {
      OnClick();
    });
  }

  void Update() {
  
  }

  void OnClick() {
    isSound = !isSound;
    CalcVolume();
    CommonController.instance.OnHitUIMake();
  }

  void CalcVolume() {
    if (!isSound) {
      AudioListener.volume = 0;
      PlayerPrefs.SetInt(PREF_SOUND, 0); 
    } else {
      AudioListener.volume = 1;
      PlayerPrefs.SetInt(PREF_SOUND, 1);
    }
    off.SetActive(!isSound);
  }
}
