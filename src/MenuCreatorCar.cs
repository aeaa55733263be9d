/*
 * Runs a paged car shop where one car from GameManager.me.car is shown at a time, indexed by page,
 * and the player moves through the cars, buys them with money, or starts with the one shown. Start
 * finds the scene's labels and buttons by name and fills them for page 0. LateUpdate then sets
 * arrow, buy, cost and Start visibility from the page and ownership on every frame. Each page
 * change clears ready and spins select_menu through hot, and input is ignored until the tween
 * callback readybis sets ready again.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class MenuCreatorCar : MonoBehaviour 
{
	public int page = 0;
	/// <summary>
	/// Index of the last car, so page runs from 0 to pagecount.
	/// </summary>
	public int pagecount;
	GameObject bt_droite;
	GameObject bt_gauche;
	
  	private GameManager GameManager;

	public AudioSource son;
	
	GameObject BuyAll;
	GameObject bt_start;
	
	EasyFontTextMesh money;
	EasyFontTextMesh cost;
	EasyFontTextMesh buy;
	EasyFontTextMesh name;
	EasyFontTextMesh speed;
	
	GameObject image;
	
	/// <summary>
	/// Gates input: swipes and taps act only while it is true. LateUpdate rewrites the labels only
	/// while it is false.
	/// </summary>
	public bool ready = true;
		
		public bool create = true;
			
	// Use this for initialization
	void Start () 
	{
		pagecount = GameManager.me.car.Count-1;
		bt_start = GameObject.Find("Start");
		BuyAll = GameObject.Find("BuyAll");
		money = GameObject.Find("money").GetComponent<EasyFontTextMesh>();
		cost = GameObject.Find("cost").GetComponent<EasyFontTextMesh>();
		buy = GameObject.Find("buy").GetComponent<EasyFontTextMesh>();
		name = GameObject.Find("name").GetComponent<EasyFontTextMesh>();
		
		image = GameObject.Find("image");
		
		image.renderer.sharedMaterial.mainTexture = GameManager.me.car[page].texture;
		
		// The arrows are found by path under this object's name, so they must be direct children
		// named gauche and droite.
		bt_gauche = GameObject.Find(this.gameObject.name+"/gauche");
		bt_droite = GameObject.Find(this.gameObject.name+"/droite");
		
		bt_gauche.SetActive(false);
		
		// wait sets ready after one second, and wait2 builds the button grids after a short delay.
		StartCoroutine(wait());
		StartCoroutine(wait2());
		
		
		money.Text = "" + GameManager.me.money;
		name.Text = GameManager.me.car[page].name;
		cost.Text = "Cost :"+GameManager.me.car[page].cost;
		
		image.renderer.sharedMaterial.mainTexture = GameManager.me.car[page].texture;
	
	}
	
	 //création du menu
 	 IEnumerator wait2()
	{
			yield return new WaitForSeconds(0.01f);
		if(create == true){
			// Each call builds 10 buttons in 5 columns. The first starts at x -30 and numbers its
			// buttons 1 to 10; the second starts at x 60 and, with offset 10, numbers them 11 to
			// 20.
			createGridMenu(14,15,5,10, -30,21, 0);
			createGridMenu(14,15,5,10, 60,21,10);
		}
		
	}
	
	
	void LateUpdate ()
	{
		
		
		
		
		
		// Refreshing only while ready is false keeps the panel in step with page for the whole
		// spin after a page change.
		if(ready == false)
		{
		
		money.Text = "" + GameManager.me.money;
		name.Text = GameManager.me.car[page].name;
		
		cost.Text = "Cost: "+GameManager.me.car[page].cost;
		
		image.renderer.sharedMaterial.mainTexture = GameManager.me.car[page].texture;
		
		}
	
		if(page == 0){
			bt_gauche.SetActive(false);
		}else{
			bt_gauche.SetActive(true);
		}
		if(page == pagecount){
			bt_droite.SetActive(false);
		}else{
			bt_droite.SetActive(true);
		}
		
		
		
		
		
		
		if(GameManager.me.car[page].igot == true){
			
			bt_start.SetActive(true);
			cost.gameObject.SetActive(false);
			buy.gameObject.SetActive(false);
			
			
		}else{
			
			cost.gameObject.SetActive(true);
			bt_start.SetActive(false);
			buy.gameObject.SetActive(true);
		}
		
		
		
		// Relies on the block above leaving buy active only for an unowned car, so buy stays shown
		// only when that car is also affordable. For example, cost 500 with money 300 hides it,
		// and money 600 keeps it.
		if(GameManager.me.car[page].cost <= GameManager.me.money && buy.gameObject.activeSelf == true){
			
			buy.gameObject.SetActive(true);
			
		}else{
			
			buy.gameObject.SetActive(false);
			
		}
		
		
	}
	
	
	 //permet de créer les boutons du menu 
 	void createGridMenu(float largeurBT, float hauteurBT, float nbCol , float nbBt ,float bx, float by,float page)
	{
		
		// nbCol arrives as a float; its text form ("5" for 5) is parsed back to an int for the
		// modulo and division below.
		int nbColint = int.Parse(nbCol.ToString());
	
	
		for (int i = 0; i < nbBt; i++) 
		{
		// Column offset: with 5 columns and width 14, i = 7 is in column 2, so x = bx + 28.
		float x = bx+(largeurBT *(i %nbColint));
		// i/nbColint is integer division, so it is the row index.
		float y = by-(hauteurBT *(i/nbColint));
		
		GameObject plateforme = Instantiate(Resources.Load("BtContainer"), new Vector3(x,y,0),Quaternion.identity) as GameObject;
		// The button number is 1-based plus the offset: i = 7 with page 10 gives 18.
		float txtS = i+1+page;
		string txtButton = txtS.ToString();
		
		
		// The object must be renamed before the Find calls below, because they locate Locked,
		// Stars and BtBase by a path rooted at this number.
		plateforme.name = txtButton;
		
		
		TextMesh[] tMeshes = plateforme.GetComponentsInChildren<TextMesh>();
		TextMesh A_LevelText = null;
		// Keeps the last child TextMesh whose name contains A_LevelText.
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
			
			// Button n reads levelStars[n - 1], and its stars stay visible only when that count is
			// above zero.
			if(GameManager.levelStars[int.Parse(txtButton)-1] > 0){
				
			}else{
				
				stars.SetActive(false);
			}
		
		
		
		GameObject BGbis = GameObject.Find(txtButton + "/BtBase");
		
		// The base child takes the button number as its name, so a touch that picks it reports
		// that number.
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
		
		
			// Swipes check the bounds here, so page never moves below 0 or past pagecount this
			// way.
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
		
		
		
		
		
		if (gesture.pickObject != null && ready == true)
		{
			Debug.Log("Gesture"+gesture.pickObject);
			
				
			
			// These branches do not check the range. LateUpdate hides gauche on page 0 and droite
			// on the last page.
			if(gesture.pickObject.name == "droite")
			{
				page++;
					ready =false;
					hot();
					
					
			}else if(gesture.pickObject.name == "gauche"){
				
					page--;
					ready =false;
					hot();
					
					
			}else if(gesture.pickObject.name == "BuyAll"){
				
				Debug.Log("J'achete Tous ce qui bouge");
					
					
			}else if(gesture.pickObject.name == "buy"){
				
				
				if(son != null)
   					son.Play();
				
				
				// Marks the car owned and deducts its cost. On the next LateUpdate, buy and cost
				// are hidden and Start is shown.
				GameManager.me.car[page].igot = true;
				GameManager.me.money -= GameManager.me.car[page].cost;
				money.Text = "" + GameManager.me.money;
					
			}else if(gesture.pickObject.name == "Start"){
				
				
   				
				if(son != null)
   					son.Play();
   						
   				// Stores the chosen car index in GameManager before the LevelSelect scene loads.
   				GameManager.me.incar = page;
   				Application.LoadLevel("LevelSelect");
					
			}else{
				
				Debug.Log("J'ai cliqué on sais pas ou");
					
			}
			}
	}
	
	public void unibill()
	{
	 	GameManager.me.unibill();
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
	
	/// <summary>
	/// Passed to the tween as its completion callback in hot, and reopens input.
	/// </summary>
	void readybis()
	{
		
		
	
	      Debug.Log("read");
		
		ready = true;
	}

	
	/// <summary>
	/// Started from Start, and sets ready after one second whatever its current value.
	/// </summary>
	IEnumerator wait()
	{
        yield return new WaitForSeconds(1);
        ready = true;
    }

}
