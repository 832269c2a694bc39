/*
 * Moves a slider to set music (mode 0) or sound (mode 1) volume. Setup loads the saved value,
 * default .5, places the slider and applies the value. Update lets a mouse press or single touch
 * on this object's collider drag the slider, then saves and applies the new value. Sources in
 * higher_stuff always get twice the volume of those in stuff.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VolumeController : MonoBehaviour {

    public GameObject slider;


    public List<AudioSource> stuff;
    public List<AudioSource> higher_stuff;

    /// <summary>
    /// mode == 0: music
    /// mode == 1: sounds
    /// </summary>
    public int mode;
    

    private void Awake()
    {
        Setup();
    }


    public void Setup()
    {
        Vector3 pos = slider.GetComponent<RectTransform>().localPosition;

        float volume = 0;

        if (mode == 0)
        {
            volume = PlayerPrefs.GetFloat("MusicVolume", .5f);
            // Local x spans -200 to 200 for volumes 0 to 1, e.g. 0.5 gives x 0.
            pos.x = (volume * 400) - 200;
        }
        else if (mode == 1)
        {

            volume = PlayerPrefs.GetFloat("SoundsVolume", .5f);
            pos.x = (volume * 400) - 200;
        }

        // Any other mode leaves volume at 0, so every listed source is silenced.
        for (int i = 0; i < stuff.Count; ++i)
        {
            stuff[i].volume = volume;
        }

        for (int i = 0; i < higher_stuff.Count; ++i)
        {
            higher_stuff[i].volume = (volume * 2);
        }

        slider.GetComponent<RectTransform>().localPosition = pos;
    }



    // Update is called once per frame
    void Update () {

        Vector2 touchPos;

        if (Input.GetMouseButton(0))
        {
            touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
        }
        else if(Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            touchPos = Camera.main.ScreenToWorldPoint(touch.position);      
        }
        else
        {
            return;
        }

        // Reacts only when the collider found at the pointer is this object's own.
        if (GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos))
        {
            Vector3 pos = slider.transform.position;

            if (Input.GetMouseButton(0))
            {
                pos.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;

            }
            else if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                pos.x = Camera.main.ScreenToWorldPoint(touch.position).x;
            }

            slider.transform.position = pos;

            // Reverses the Setup mapping: local x 100 gives (100 + 200) / 400 = 0.75.
            float volume = ((slider.GetComponent<RectTransform>().localPosition.x + 200) / 400);

            // Values under 0.05 snap to 0 so the far left end mutes fully.
            if(volume < 0.05)
            {
                volume = 0;
            }

            if (mode == 0)
            {
                PlayerPrefs.SetFloat("MusicVolume", volume);
            }
            else if (mode == 1)
            {
                PlayerPrefs.SetFloat("SoundsVolume", volume);
            }

            for(int i = 0; i < stuff.Count; ++i)
            {
                stuff[i].volume = volume;
            }

            for (int i = 0; i < higher_stuff.Count; ++i)
            {
                higher_stuff[i].volume = (volume * 2);
            }
        }
    }


    public void Drag()
    {

    }





}
