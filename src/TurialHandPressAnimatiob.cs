/*
 * Loops a tap hint: every 0.5 seconds the coroutine swaps the hand between the normal and pressed
 * sprites and sets the circle's alpha to 0.5 when pressed and 1 when normal, giving a one-second
 * cycle. Each run starts the next one by name rather than looping, and OnDisable stops it by that
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TurialHandPressAnimatiob : MonoBehaviour
{
    [SerializeField]
    private Sprite _Normal;
    [SerializeField]
    private Sprite _Presses;

    [SerializeField]
    private Image handImg;
    [SerializeField]
    private Image CircleImg;


    Color col;

    enum pressState
    {
        Normal,
        Press
    }

    pressState State;

    // Start is called before the first frame update
    void Start()
    {
        // Color is a struct, so this copy is edited and written back to the image to apply each
        // alpha change.
        col = CircleImg.color;

        State = pressState.Normal;
        StartCoroutine("HandPress");
    }


    IEnumerator HandPress()
    {

        yield return new WaitForSeconds(0.5f);

        if (State == pressState.Normal)
        {
            handImg.sprite = _Presses;
            State = pressState.Press;

            col.a = 0.5f;

            CircleImg.color = col;
            StartCoroutine("HandPress");
        }
        else
        {
            handImg.sprite = _Normal;
            col.a = 1f;

            CircleImg.color = col;
            State = pressState.Normal;
            StartCoroutine("HandPress");
        }
    }
    private void OnDisable()
    {
        StopCoroutine("HandPress");
    }
}
