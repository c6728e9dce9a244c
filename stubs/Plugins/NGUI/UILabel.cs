// Stands in for NGUI's UILabel: a widget showing a line of text.
using UnityEngine;

public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Vector2 relativeSize
    {
        get
        {
            string[] lines = mText.Split('\n');
            int longest = 0;
            foreach (string line in lines)
                longest = Mathf.Max(longest, line.Length);
            return new Vector2(longest * 0.5f, lines.Length);
        }
    }

    public int lineWidth { get; set; }
}
