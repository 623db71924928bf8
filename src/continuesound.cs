/*
 * Spawns the music prefab at this object's position and keeps it alive across scene loads.
 */
using UnityEngine;

[System.Serializable]
public partial class continuesound : MonoBehaviour {

	// The music object's prefab, tagged "MM".
	public Transform musicPrefab;

	public virtual void Start () {
		// Skips spawning while any "MM"-tagged object exists, so reloading the scene adds no
		// second copy.
		if(!GameObject.FindGameObjectWithTag("MM"))
		{
			Transform music = (Transform)Instantiate(musicPrefab,transform.position,Quaternion.identity);
			music.name = musicPrefab.name;
			
			DontDestroyOnLoad(music);
		}
	}
}
