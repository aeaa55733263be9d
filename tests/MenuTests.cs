/*
 * Drives the game's menu, map and level scripts through Host commands, then checks their fields,
 * GameManager.me, and the texts and objects left in the scene. Each test builds a new Host, which
 * destroys every object, kept ones too, and reseeds the items and stars. So every test starts from
 * 300 money with only car0 and level0 owned. Helpers reach objects that Find would skip, capture
 * console output and measure a transform's yaw. Unibiller.paid is restored in a finally block,
 * while Time.time is never reset and keeps running from test to test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the menus, the pad and the arrow do, run through the example's scenes
// and commands, with the rules each rests on. The stand-in engine keeps one scene, so the tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	/// <summary>
	/// Unlike GameObject.Find, this also returns hidden objects. It throws when no object has the
	/// name.
	/// </summary>
	static GameObject Any(string name)
	{
		return Engine.Objects().First(o => o.name == name);
	}

	static string Text(string name)
	{
		return Any(name).GetComponent<EasyFontTextMesh>().Text;
	}

	/// <summary>
	/// Console.Out is restored even if the action throws. The result holds the host's prints and
	/// Debug output.
	/// </summary>
	static string Log(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	/// <summary>
	/// Atan2 gives a yaw in (-180, 180]. Adding 360 and taking the remainder maps it to [0, 360),
	/// so -25 becomes 335.
	/// </summary>
	static float Turn(Transform t)
	{
		Vector3 f = t.rotation * Vector3.forward;
		return (MathF.Atan2(f.x, f.z) * 180 / MathF.PI + 360) % 360;
	}

	[Fact]
	public void CarShopOpensOnCarZeroWithTheLevelGrid()
	{
		new Host("Menu");
		Assert.Equal("car0", Text("name"));
		Assert.Equal("300", Text("money"));
		Assert.Equal("Cost :0", Text("cost"));
		Assert.Same(GameManager.me.car[0].texture, Any("image").renderer.sharedMaterial.mainTexture);
		Assert.False(Any("gauche").activeSelf);
		Assert.Equal(new Vector3(-2, 6, 0), GameObject.Find("8").transform.position);
		Assert.Equal(new Vector3(116, 6, 0), GameObject.Find("20").transform.position);
		Assert.Equal("8", GameObject.Find("8/A_LevelText").GetComponent<TextMesh>().text);
		Assert.NotNull(GameObject.Find("8/8"));
		Assert.Null(GameObject.Find("8/Locked"));
		// These match levelStars[0] and [11] as the Host sets them, read at label-1.
		Assert.Equal(new[] { "1", "12" }, Engine.Objects().Where(o => o.name == "Stars" && o.activeInHierarchy).Select(o => o.transform.parent.gameObject.name));
	}

	[Fact]
	public void BrowsingTurnsTheMenuAndStaysWithinTheCars()
	{
		Host host = new Host("Menu");
		MenuCreatorCar shop = Any("select_menu").GetComponent<MenuCreatorCar>();
		// A swipe Right on the first page leaves it at 0.
		host.Command("swipe Right");
		Assert.Equal(0, shop.page);
		host.Command("swipe Left");
		// This swipe comes one frame after the first, while the menu is still turning, and the
		// page stays at 1.
		host.Command("swipe Left");
		Assert.Equal(1, shop.page);
		Assert.Equal("car1", Text("name"));
		Assert.Equal("Cost: 300", Text("cost"));
		Assert.Same(GameManager.me.car[1].texture, Any("image").renderer.sharedMaterial.mainTexture);
		host.Command("wait 0.7");
		// Because Turn is taken modulo 360, a menu partway through its turn reads 330 to 340. A
		// finished turn sits next to 0 or 360.
		Assert.InRange(Turn(Any("select_menu").transform), 330, 340);
		host.Command("wait 0.7");
		Assert.False(shop.ready);
		host.Command("wait 0.1");
		Assert.True(shop.ready);
		Assert.True(Turn(Any("select_menu").transform) < 0.1f || Turn(Any("select_menu").transform) > 359.9f);
		host.Command("tap droite");
		host.Command("wait 2");
		Assert.Equal(2, shop.page);
		// On the last car, droite is hidden, so Find misses it and a further Left swipe stays on
		// page 2.
		Assert.Null(GameObject.Find("droite"));
		host.Command("swipe Left");
		Assert.Equal(2, shop.page);
		host.Command("tap gauche");
		Assert.Equal(1, shop.page);
	}

	[Fact]
	public void BuyingACarTakesItsCostWhenMoneyCoversIt()
	{
		Host host = new Host("Menu");
		host.Command("swipe Left");
		host.Command("wait 2");
		Assert.NotNull(GameObject.Find("buy"));
		Assert.Null(GameObject.Find("Start"));
		// Car1 costs 300 and money is 300, so the purchase leaves 0.
		host.Command("tap buy");
		Assert.True(Any("select_menu").GetComponent<AudioSource>().isPlaying);
		Assert.True(GameManager.me.car[1].igot);
		Assert.Equal(0, GameManager.me.money);
		Assert.Equal("0", Text("money"));
		Assert.NotNull(GameObject.Find("Start"));
		Assert.Null(GameObject.Find("cost"));
		Assert.Null(GameObject.Find("buy"));
		// Car2 costs 600, more than the 0 left, so its cost is shown but no buy button.
		host.Command("swipe Left");
		host.Command("wait 2");
		Assert.NotNull(GameObject.Find("cost"));
		Assert.Null(GameObject.Find("buy"));
	}

	[Fact]
	public void StartingACarLoadsTheLevelShop()
	{
		Host host = new Host("Menu");
		// Ownership is set directly, so Start shows without a purchase.
		GameManager.me.car[1].igot = true;
		host.Command("swipe Left");
		host.Command("wait 2");
		host.Command("tap Start");
		Assert.Equal(1, GameManager.me.incar);
		Assert.Equal("LevelSelect", host.scene);
	}

	[Fact]
	public void LevelShopShowsBestSpeedAndSellsLevels()
	{
		Host host = new Host("LevelSelect");
		Assert.Equal("level0", Text("name"));
		// level0's speed is 120, and level1's is 150. The two labels differ in spacing.
		Assert.Equal("Best :120", Text("speed"));
		Assert.Equal("300", Text("money"));
		Assert.NotNull(GameObject.Find("12/Stars"));
		Assert.Null(GameObject.Find("11/Stars"));
		host.Command("swipe Left");
		Assert.Equal("Best: 150", Text("speed"));
		Assert.Same(GameManager.me.level[1].texture, Any("image").renderer.sharedMaterial.mainTexture);
		host.Command("wait 2");
		host.Command("tap buy");
		Assert.True(GameManager.me.level[1].igot);
		// Level1 costs 200, so 300 becomes 100.
		Assert.Equal(100, GameManager.me.money);
		Assert.Equal("100", Text("money"));
		Assert.NotNull(GameObject.Find("Start"));
	}

	[Fact]
	public void StartingALevelClearsPlayersMovesTheMenuAndLoadsALevel()
	{
		Host host = new Host("LevelSelect");
		GameManager.me.level[1].igot = true;
		GameObject menu = Any("select_menu");
		host.Command("swipe Left");
		host.Command("wait 2");
		host.Command("tap Start");
		Assert.Equal(1, GameManager.me.inlevel);
		// The level scene is not fixed, so either one is accepted.
		Assert.Contains(host.scene, new[] { "level1", "level2" });
		Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
		// The menu reference was taken before the load, and its position is still readable after
		// the unload removed it from the scene.
		Assert.Equal(new Vector3(-5000, 0, 0), menu.transform.position);
	}

	[Fact]
	public void MapTapLoadsTheLevelAndSwipesStayWithinThePages()
	{
		Host host = new Host("Map");
		MenuMap map = Any("MenuMap").GetComponent<MenuMap>();
		host.Command("swipe Right");
		Assert.Equal(0, map.page);
		foreach (string step in new[] { "swipe Left", "wait 2", "swipe Left", "wait 2", "swipe Left" })
			host.Command(step);
		Assert.Equal(2, map.page);
		host.Command("tap 3");
		Assert.False(map.Map.activeSelf);
		Assert.Equal("Loading", map.txt.Text);
		// Tapping button 3 sets inlevel to 3 and loads level1.
		Assert.Equal(3, GameManager.me.inlevel);
		Assert.Equal("level1", host.scene);
	}

	[Fact]
	public void BadgeShowsTheLevelsValueOrHides()
	{
		new Host("Map");
		Menu_info one = GameObject.Find("1").GetComponent<Menu_info>();
		Menu_info two = GameObject.Find("2").GetComponent<Menu_info>();
		Assert.True(one.obj.activeSelf);
		Assert.Equal("3", one.txt.Text);
		Assert.False(two.obj.activeSelf);
		// A hidden badge has empty text, not null.
		Assert.Equal("", two.txt.Text);
	}

	[Fact]
	public void PadSetsAxesWhileHeldAndLoadsOnRelease()
	{
		Host host = new Host("level1");
		control pad = Any("pad").GetComponent<control>();
		host.Command("press haut");
		host.Command("press gauche");
		Assert.Equal((1f, -1f), (pad.vertical, pad.horizontal));
		host.Command("release haut");
		host.Command("release gauche");
		Assert.Equal((0f, 0f), (pad.vertical, pad.horizontal));
		host.Command("press bas");
		host.Command("press droite");
		Assert.Equal((-1f, 1f), (pad.vertical, pad.horizontal));
		host.Command("release bas");
		host.Command("release droite");
		Assert.Equal((0f, 0f), (pad.vertical, pad.horizontal));
		// There is no press before this release. Up raises On_ButtonUp whatever held was.
		host.Command("release next");
		Assert.Equal("level", host.scene);
		host.Command("release back");
		Assert.Equal("Menu", host.scene);
	}

	[Fact]
	public void DisabledPadHearsNoButtons()
	{
		Host host = new Host("level1");
		control pad = Any("pad").GetComponent<control>();
		// Setting enabled calls OnDisable and drops the pad from each frame's Update. The asserts
		// show that it then reacts to no button.
		pad.enabled = false;
		host.Command("press haut");
		host.Command("release back");
		Assert.Equal(0, pad.vertical);
		Assert.Equal("level1", host.scene);
		pad.enabled = true;
		host.Command("release back");
		Assert.Equal("Menu", host.scene);
	}

	[Fact]
	public void ArrowFollowsTheCameraAndTurnsFlatToItsTarget()
	{
		Host host = new Host("level1");
		host.Command("move camera 3 4 5");
		host.Command("move target 20 -7 30");
		Transform arrow = Any("arrow").transform;
		Assert.Equal(new Vector3(3, 4, 5), arrow.root.position);
		Assert.Equal(Any("camera").transform.rotation, arrow.root.rotation);
		Vector3 f = arrow.rotation * Vector3.forward;
		Vector3 d = new Vector3(20, -7, 30) - arrow.position;
		// The arrow stays flat, with a forward y near 0 to four decimals, and its heading matches
		// the direction to the target.
		Assert.Equal(0, f.y, 4);
		Assert.Equal(MathF.Atan2(d.x, d.z), MathF.Atan2(f.x, f.z), 4);
		// With no target, the arrow's root no longer follows the camera.
		arrow.gameObject.GetComponent<flechelook>().obj = null;
		host.Command("move camera 0 0 0");
		Assert.Equal(new Vector3(3, 4, 5), arrow.root.position);
	}

	[Fact]
	public void BuyAllOnlyLogsOnTapAndOwnsAllOnlyWhenThePurchaseIsPaid()
	{
		Host host = new Host("Menu");
		// Tapping BuyAll only logs and buys nothing.
		Assert.Contains("J'achete Tous ce qui bouge", Log(() => host.Command("tap BuyAll")));
		host.Command("call unibill");
		// The store answers unpaid, so only car0 and level0 stay owned.
		Assert.Equal(2, GameManager.me.car.Concat(GameManager.me.level).Count(item => item.igot));
		try
		{
			// paid is internal to the tests. The finally block puts it back, so later purchases
			// are answered unpaid again.
			Unibiller.paid = true;
			host.Command("call unibill");
			Assert.All(GameManager.me.car.Concat(GameManager.me.level), item => Assert.True(item.igot));
		}
		finally
		{
			Unibiller.paid = false;
		}
	}

	[Fact]
	public void UnknownOrHiddenTapsChangeNothing()
	{
		Host host = new Host("Menu");
		MenuCreatorCar shop = Any("select_menu").GetComponent<MenuCreatorCar>();
		// A tap on a text object that no script handles only logs.
		Assert.Contains("J'ai cliqué on sais pas ou", Log(() => host.Command("tap money")));
		// gauche is hidden on page 0, so the gesture carries no picked object, and page, ready
		// state and money all stay unchanged.
		host.Command("tap gauche");
		Assert.Equal(0, shop.page);
		Assert.True(shop.ready);
		Assert.Equal(300, GameManager.me.money);
	}
}
