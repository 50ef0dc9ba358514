/*
 * An empty behaviour with no members; Build adds it to the MAIN object.
 */
using UnityEngine;

[System.Serializable]
public class ScrInput : MonoBehaviour{
}
