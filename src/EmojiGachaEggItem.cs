/*
 * Holds the egg prefab parts that EmojiGachaResultItem fills in and reveals when the egg is
 * opened.
 */
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

public class EmojiGachaEggItem : UIBehaviour 
{
    public GameObject[]      resultObject;

    public GameObject        gradeObject;
    public Image[]           grades;

    public Text              nameDesc;
    public Text              nameText;
}
