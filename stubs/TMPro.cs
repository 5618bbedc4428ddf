// Stand-in for TextMeshPro, not the real thing: a text component that only holds its text.
namespace TMPro
{
    public class TMP_Text
    {
        public string text = "";
    }
}
