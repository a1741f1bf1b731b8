/*
 * Unity component that holds an animation controller reference and character data.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using PG;
using UnityEngine;

public class CharacterBase2 : MonoBehaviour
{
    public AnimaController AnimaCtrl;
    public CharacterData CharacterData;
}
