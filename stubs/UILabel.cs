// Stand-in for NGUI's UILabel, the text widget: here it only holds its text.
public class UILabel : UnityEngine.MonoBehaviour
{
    public string text;
}
