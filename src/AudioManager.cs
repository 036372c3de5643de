/*
 * Plays sound effects on audioSource with a random clip and pitch, and stops music on
 * audioSource1; scripts reach it through Instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioSource audioSource1;
    private static AudioManager _instance;

    public static AudioManager Instance=>_instance;

    public float minPitch=0.9f;
    public float maxPitch=1.1f;
    private void Awake(){
        _instance=this;
    }
    public void RandomAudio(params AudioClip[] audioClips){
        float pitch=Random.Range(minPitch,maxPitch);
        // Needs at least one clip: with none, r is 0 and indexing throws.
        int r=Random.Range(0,audioClips.Length);
        audioSource.clip=audioClips[r];
        audioSource.pitch=pitch;
        audioSource.Play();
    }
    public void StopBGMusic(){
        audioSource1.Stop();
    }
}
