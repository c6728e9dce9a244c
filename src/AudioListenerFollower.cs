/*
 * Moves its object each frame to a tracked object's position plus an offset, and applies the saved
 * "GenericVolume" setting to Unity audio and NGUI at start.
 */
using UnityEngine;

public class AudioListenerFollower : MonoBehaviour {

	public Vector3 offset;

	private GameObject trackedObject;

    public GameObject TrackedObject 
	{ 
		get
		{
			return this.trackedObject;
		} 
		set
		{
			this.trackedObject = value; 
		}
	}

	void Start(){
        // With no saved value both volumes default to 1.
        AudioListener.volume = PlayerPrefs.GetFloat("GenericVolume", 1f);
        NGUITools.soundVolume = PlayerPrefs.GetFloat("GenericVolume", 1f);
	}

	void Update() {
        if (this.trackedObject == null)
        { 
            return;
        }

        this.transform.position = this.trackedObject.transform.position + this.offset;
	}
}
