using System.Text;

/// <summary>
/// Helpers for laying out NGUI labels.
/// </summary>
public static class NGUIHelper
{
    /// <summary>
    /// Sets the text broken into at most maxLines lines of up to lineLength characters, breaking
    /// between words; what does not fit stays on the last line.
    /// </summary>
    public static void OptimizeLabelLayout(UILabel label, string text, int lineLength = 10, int maxLines = 2)
    {
        StringBuilder result = new StringBuilder();
        int lines = 1;
        int lineStart = 0;
        foreach (string word in text.Split(' '))
        {
            if (result.Length > lineStart)
            {
                if (lines < maxLines && result.Length - lineStart + 1 + word.Length > lineLength)
                {
                    result.Append('\n');
                    lineStart = result.Length;
                    lines++;
                }
                else
                {
                    result.Append(' ');
                }
            }
            result.Append(word);
        }
        label.text = result.ToString();
    }
}
