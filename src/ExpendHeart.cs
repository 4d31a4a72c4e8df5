/*
 * Plays a short number-change animation inside a modal dialog and then loads a level. Start reads
 * From, To and Level from the parent ModalDialog's Property table and shows From. Update fades and
 * grows that digit out over 0.45 s, switches to To and shrinks it back in by 0.9 s. After 1.2 s it
 * closes the dialog and loads the Level through the "Loading" scene.
 */
using UnityEngine;
using Gameplay;
using System.Collections;

public class ExpendHeart : MonoBehaviour {

    private Transform NumberTransform;
    private tk2dSprite NumberSprite;
    private tk2dSpriteAnimator[] NumberSpriteAnimator;
    private float Timer;
    private int To;
    private string Level;

	void Start () {
        Hashtable Property = transform.parent.GetComponent<ModalDialog>().Property;
        int From = (int)Property["From"];
        To = (int)Property["To"];
        Level = (string)Property["Level"];

        NumberTransform = transform.FindChild("Number0");
        // The array length sets how many digit sprites GetNumberAnimator looks up and FillNumber
        // writes; here it is one.
        NumberSpriteAnimator = new tk2dSpriteAnimator[1];
        Util.GetNumberAnimator(NumberSpriteAnimator, transform, "Number");
        Util.FillNumber(NumberSpriteAnimator, From, Util.FillType.AlignRight);
        NumberSprite = NumberTransform.GetComponent<tk2dSprite>();
	}
	
	void Update () {
        Timer += tk2dUITime.deltaTime;
        if (Timer <= 0.45f)
        {
            // In this phase opacity goes from 1 to 0 while scale goes from 1 to 6. At Timer 0.225,
            // Alpha is 0.5 and the scale becomes (1 - 0.5) * 5 + 1 = 3.5.
            float Alpha = (0.45f - Timer) / 0.45f;
            Color color = NumberSprite.color;
            color.a = Alpha;
            NumberSprite.color = color;
            Alpha = (1 - Alpha) * 5 + 1;
            NumberTransform.localScale = new Vector3(Alpha, Alpha, 1);
        }
        if (Timer > 0.45f && Timer <= 0.9f)
        {
            Util.FillNumber(NumberSpriteAnimator, To, Util.FillType.AlignRight);
            // This phase mirrors the first. At Timer 0.675, Alpha is 0.5, so opacity is 0.5 and
            // scale is 3.5; by 0.9 s opacity is 1 and scale is 1.
            float Alpha = (0.9f - Timer) / 0.45f;
            Color color = NumberSprite.color;
            color.a = 1 - Alpha;
            NumberSprite.color = color;
            Alpha = Alpha * 5 + 1;
            NumberTransform.localScale = new Vector3(Alpha, Alpha, 1);
        }
        // Between 0.9 s and 1.2 s no branch runs, so the final digit holds still before the scene
        // changes.
        if (Timer > 1.2f)
        {
            transform.parent.GetComponent<ModalDialog>().DestoryDialog();
            Loading.LoadingScene = Level;
            Application.LoadLevel("Loading");
        }
	}
}
