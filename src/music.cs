using UnityEngine;

public class music : MonoBehaviour
{
    // Start is called before the first frame update
    AudioSource audioSource;
    /// <summary>
    /// Static, so it survives scene loads; the music object is kept across scenes.
    /// </summary>
    static bool musicplay = true;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (musicplay)
        {
            audioSource.Play();
            DontDestroyOnLoad(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // After the first frame, later copies made by reloading the scene do not start the music
        // again, and are not kept past their scene.
        musicplay = false;
    }
}
