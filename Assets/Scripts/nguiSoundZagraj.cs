/*
 * Plays its clip at its set volume through NGUITools when Zagraj is called.
 */
using UnityEngine;

[System.Serializable]
public class nguiSoundZagraj : MonoBehaviour
{
	public AudioClip sound;
	public float volume = 1;

public virtual void  Zagraj (  ){
NGUITools.PlaySound(sound, volume);
}
}
