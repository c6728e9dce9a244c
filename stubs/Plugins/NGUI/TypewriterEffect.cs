// Stands in for NGUI's TypewriterEffect: reveals its label's text a character at a time.
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
    /// <summary>
    /// This stub fixes the rate at 40 characters a second, unlike NGUI, where charsPerSecond is a
    /// public field set per label.
    /// </summary>
    const float charsPerSecond = 40f;

    public string mText;

    UILabel mLabel;
    int mOffset;
    float mNextChar;

    void OnEnable()
    {
        mLabel = GetComponent<UILabel>();
        mText = mLabel.text ?? "";
        mLabel.text = "";
        mOffset = 0;
        mNextChar = 0f;
    }

    void Update()
    {
        if (mOffset < mText.Length)
        {
            if (mNextChar <= Time.time)
            {
                float delay = 1f / charsPerSecond;
                char c = mText[mOffset];
                if (c == '.' || c == '\n' || c == '!' || c == '?')
                    delay *= 4f;
                mNextChar = Time.time + delay;
                mLabel.text = mText.Substring(0, ++mOffset);
            }
        }
        else
        {
            Destroy(this);
        }
    }
}
