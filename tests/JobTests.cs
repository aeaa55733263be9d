using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	[Fact]
	public void BuyAllOwnsEverythingOnlyWhenPaid()
	{
		Engine.Unload(true);
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.car.Add(new Item { cost = 100 });
		manager.level.Add(new Item { cost = 200 });
		manager.unibill();
		Assert.DoesNotContain(manager.car.Concat(manager.level), item => item.igot);
		try
		{
			Unibiller.paid = true;
			manager.unibill();
			Assert.All(manager.car.Concat(manager.level), item => Assert.True(item.igot));
		}
		finally
		{
			Unibiller.paid = false;
		}
	}
}
