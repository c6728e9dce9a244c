using UnityEngine;

public class DialogCloudCinematic : MonoBehaviour
{
    public UILabel text;
    public UILabel speakerName;
}
