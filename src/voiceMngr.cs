/*
 * Volume settings panel: two NGUI sliders pass music and effect volumes to MusicMngr and, when its
 * singleton exists, to Animal_music too. Start hides the panel; showButton toggles it and
 * exitButton hides it.
 */
using UnityEngine;
public class voiceMngr : MonoBehaviour {
    public UISlider music_Slider;
    public UISlider voice_Slider;
    public GameObject setPlaneObj;
	// Use this for initialization
	void Start () {
        // The sliders start from MusicMngr's music and effect volumes.
        music_Slider.value = MusicMngr.GetSingleton().volumes;
        voice_Slider.value = MusicMngr.GetSingleton().voicees;

        setPlaneObj.SetActive(false);
	
	}
    public void Update_music() {
        // MusicMngr is always updated, while Animal_music is updated only if its singleton exists,
        // so scenes without it still work.
        MusicMngr.GetSingleton().SetGameMusicVolume(music_Slider.value);
       
        if (Animal_music.GetSingleton() != null) {

            Animal_music.GetSingleton().SetGameMusicVolume(music_Slider.value); 
        }
    }
    public void Update_voice(){
        MusicMngr.GetSingleton().SetGameVoiceVolume(voice_Slider.value);
        if (Animal_music.GetSingleton() != null)
        {
            Animal_music.GetSingleton().SetGameVoiceVolume(voice_Slider.value); 
        }
    }
    public void showButton(){

        if (setPlaneObj.activeSelf)
        {
            setPlaneObj.SetActive (false);
        }else{
            setPlaneObj.SetActive (true);
        }
    }
    public void exitButton(){
        setPlaneObj.SetActive (false);
    }

}
