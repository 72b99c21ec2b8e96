/*
 * Holds the game's named clips and a pool of AudioSources. Start copies the user's Sound setting
 * and mutes or unmutes every pooled source by setting volume to 0 or 1; ChangeSound repeats this
 * from User.Sound. PlaySoundEffect gives a clip to the first source not playing, so as many
 * effects can overlap as there are sources, and a clip is dropped when all are busy.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public AudioClip appears;
    public AudioClip disappears;
    public AudioClip click;
    public AudioClip coins_drop;
    public AudioClip coins_drop_long;
    public AudioClip xp_bar_fill;
    public AudioClip level_up;
    public AudioClip level_up_reward;
    public AudioClip win;
    public AudioClip lose;
    public AudioClip music_gameplay;
    public AudioClip timed_out;
    public AudioClip begins;
    public AudioClip no_moves;
    public AudioClip timeout_beep;
    public AudioClip undo;
    public AudioClip down;
    public AudioClip up;
    public AudioClip hit;
    public AudioClip bear_off;
    public AudioClip roll;
    public AudioClip music_menu;
    public AudioClip reward_bonus;
    public AudioClip coins_increase;
    public AudioClip scratch;
    public AudioClip buy_coins;
    public AudioClip spin_start;
    public AudioClip spin_loop;
    public AudioClip spin_slow_down;
    public AudioClip spin_end;


    /// <summary>
    /// Pool used both for muting and for playing effects; only these sources are affected by the
    /// sound setting.
    /// </summary>
    public AudioSource[] audioSources;
    
    public User userManager;
    public GameObject mainCamera;
    public bool isSoundOn;

   

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main.gameObject;
        userManager = Singleton<User>.Instance;
        isSoundOn = userManager.Sound;

        OnOffSound();
    }

    /// <summary>
    /// Muting works through volume, so sources keep playing silently and still count as busy for
    /// PlaySoundEffect.
    /// </summary>
    public void OnOffSound(){
        if(isSoundOn){
            foreach (AudioSource audio in audioSources){
                audio.volume = 1f;
            }
        }
        else{
            foreach(AudioSource audio in audioSources){
            audio.volume = 0f;
            }
        }
    }
    public void ChangeSound(){

        if (!userManager.Sound){
            isSoundOn = false;
            OnOffSound();
        }
        else{
            isSoundOn = true;
            OnOffSound();
        }
    }

 
    //Plays sound effects through an audiosource
    public void PlaySoundEffect(AudioClip clipToPlay){
        foreach (AudioSource audio in audioSources){
            if(!audio.isPlaying){
                // The clip stays assigned after playback and is replaced the next time this source
                // is picked.
                audio.clip = clipToPlay;
                audio.Play();
                break;
            }
        }
    }
}
