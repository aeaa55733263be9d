// Stand-in for the EasyFontTextMesh plug-in: a text component; nothing is drawn.
public class EasyFontTextMesh : UnityEngine.MonoBehaviour
{
	public string Text;
}
