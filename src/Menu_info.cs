using UnityEngine;

public class Menu_info : MonoBehaviour {
	
	public GameObject obj;
	
	public EasyFontTextMesh txt;

	// Use this for initialization
	void Start () 
	{
	
		// The object's name is used as the index into lvl, so it must be a number within the
		// list's range; zero hides the badge.
		if(GameManager.me.lvl[int.Parse(this.gameObject.name)] != 0)
		{
			obj.SetActive(true);
			
			txt.Text = GameManager.me.lvl[int.Parse(this.gameObject.name)].ToString();
			
		}else{
			
			obj.SetActive(false);
			
			txt.Text = "";
			
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	 }
}
