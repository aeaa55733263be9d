/*
 * Handles a level map where touching a picked object starts a level. The object's name is parsed
 * as the level number and stored in GameManager.me.inlevel, then level1 loads while Map is hidden
 * and txt shows Loading. Start runs as a coroutine that opens input after half a second. The grid
 * builder, swipe paging and select_menu tween follow the same pattern as the shop menus, with
 * ready gating input until the callback readybis.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class MenuMap : MonoBehaviour 
{
	
	public int page = 0;
	public int pagecount;
	GameObject bt_droite;
	GameObject bt_gauche;
	
  	private GameManager GameManager;

	public AudioSource son;
	
	GameObject BuyAll;
	GameObject bt_start;
	
	public EasyFontTextMesh txt;
	
	GameObject image;
	
	public GameObject Map;
	
	public bool ready = true;
		
		public bool create = true;
			public bool ihave_select;
				

	// Use this for initialization
	IEnumerator Start () 
	{
		
		
		
		
		// Because Start is a coroutine, this wait delays only setting ready, not the rest of the
		// scene.
		yield return new WaitForSeconds(0.5f);
			
		
		ready = true;
	}
	
	 //création du menu
 	 IEnumerator wait2()
	{
			yield return new WaitForSeconds(0.01f);
		if(create == true){
		}
		
	}
	
	
	void LateUpdate ()
	{
		
	}
	
	
	 //permet de créer les boutons du menu 
 	void createGridMenu(float largeurBT, float hauteurBT, float nbCol , float nbBt ,float bx, float by,float page)
	{
		
		// nbCol's text form is parsed back to an int for the column maths.
		int nbColint = int.Parse(nbCol.ToString());
	
	
		for (int i = 0; i < nbBt; i++) 
		{
		float x = bx+(largeurBT *(i %nbColint));
		float y = by-(hauteurBT *(i/nbColint));
		
		GameObject plateforme = Instantiate(Resources.Load("BtContainer"), new Vector3(x,y,0),Quaternion.identity) as GameObject;
		float txtS = i+1+page;
		string txtButton = txtS.ToString();
		
		
		// The object must be renamed before the path lookups below, which start from this number.
		plateforme.name = txtButton;
		
		
		TextMesh[] tMeshes = plateforme.GetComponentsInChildren<TextMesh>();
		TextMesh A_LevelText = null;
		foreach (TextMesh tMesh in tMeshes) 
		{
		    if (tMesh.gameObject.name.Contains("A_LevelText")) 
		    {
		        A_LevelText = tMesh;
				
		    }
		}
		
		
			GameObject locked = GameObject.Find(txtButton+"/Locked");
			GameObject stars = GameObject.Find(txtButton+"/Stars");
				
			locked.SetActive(false);
			
			A_LevelText.gameObject.SetActive(true);
			
			// Button n reads levelStars[n - 1], and its stars are hidden when that count is zero
			// or less.
			if(GameManager.levelStars[int.Parse(txtButton)-1] > 0){
				
			}else{
				
				stars.SetActive(false);
			}
		
		
		
		GameObject BGbis = GameObject.Find(txtButton + "/BtBase");
		
		// Naming BtBase with the button number lets On_TouchStart parse the picked name directly
		// as a level index.
		BGbis.name = txtButton;
		
		A_LevelText.text = txtButton;
       }
	}
	
		//pour swiper 
	void On_SwipeEnd (Gesture gesture)
	{
	if(ready == true)
		{
	     Debug.Log(""+gesture.swipe);
	
	
	
		if(gesture.swipe.ToString() == "Left")
		{
		
		
			// Swipes stay within 0 to pagecount because of these checks.
			if(page != pagecount)
			{
				page++;
				ready =false;
				hot();
			}
				
		}else if(gesture.swipe.ToString() == "Right"){
			
			if(page != 0)
			{
				page--;
				ready =false;
				hot();
			}
			
					
		}
		}
		
		
		
	}
	
	
	//pour cliker sur les bts
	void On_TouchStart (Gesture gesture)
	{	
		
		
		
		
		
		// Acts only when a touch picks an object and ready is true.
		if (gesture.pickObject != null && ready == true)
		{
			Map.SetActive(false);
			txt.Text = "Loading";
			// The picked name must be a whole number, or int.Parse throws before the scene loads.
			GameManager.me.inlevel = int.Parse(gesture.pickObject.name);
			// The chosen number is passed on only through inlevel; the scene loaded is always
			// level1.
			Application.LoadLevel("level1");
			
		}
	}
	
	
	void hot () 
	{
	
	
	GameObject obj = GameObject.Find("select_menu");			//GameObject Appliqué
        TweenParms parms = new TweenParms();									//Ajout d'une nouvelle variable de Tween
	parms.Prop("rotation", new Vector3(0,360,0), true);							//Ajout des paramètres de tween 
        parms.Ease(EaseType.EaseOutQuart);										//ajout des paramètres de tween
        parms.OnComplete(readybis);											//on complete on envois le tween ready
	HOTween.To(obj.transform,1.5f,parms);									//Envois du tween par rapport à l'objet qui à été assingné plus haut
	
	}
	
	void readybis()
	{
		
		
	
	      Debug.Log("read");
		
		ready = true;
	}
	
	
	IEnumerator wait()
	{
        yield return new WaitForSeconds(1);
        ready = true;
    }

}
