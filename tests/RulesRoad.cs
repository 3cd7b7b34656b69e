/*
 * Road tests follow the blocks that the object pool lays along z, and traffic tests follow where
 * traffic cars sit and which way they drive. Road lists the live CityGenerator blocks, sorted by
 * z, as "z c" strings, where c is the character just before the first "(" in the block's name.
 * Last reads the pool's lastBlockPos.z, the z of the newest block.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class RoadBlockRules : RulePlay
{
	static string[] Road()
	{
		return Live<CityGenerator>().OrderBy(b => b.transform.position.z).Select(b => (int)b.transform.position.z + " " + b.name[b.name.IndexOf("(") - 1]).ToArray();
	}

	static float Last { get { return Persistent<ObjectPool>.Instance.lastBlockPos.z; } }

	[Fact]
	public void FirstLayoutIsTwoCopiesOfEachBlockFromMinus400()
	{
		Home();
		Do("tap PlayButton", "tap SelectButton", "tap lsCountryLevelButton");
		// The first layout sets two copies of each of three blocks, 100 apart, starting 400 behind
		// the pool.
		Assert.Equal(new[] { "-400 0", "-300 0", "-200 1", "-100 1", "0 2", "100 2" }, Road());
	}

	[Fact]
	public void EachTriggerReachedAddsABlockNotAmongTheRecentPicks()
	{
		Race();
		Do("hold GasButton");
		// Reaching the trigger after the layout adds a block at 200. The count stays at 6, and the
		// new block is not one of the most recent picks.
		Assert.True(Until(() => Last == 200, 10));
		Assert.Equal("200 0", Road().Last());
		Assert.Equal(6, Road().Length);
		Assert.True(Until(() => Last == 300, 10));
		Assert.NotEqual("300 2", Road().Last());
	}

	[Fact]
	public void WithTwoBlockPrefabsTheRoadStillGrows()
	{
		Home();
		Persistent<ObjectPool>.Instance.countryBlocksHigh = Persistent<ObjectPool>.Instance.countryBlocksHigh.Take(2).ToArray();
		Race();
		Do("hold GasButton");
		// Running Until on a task with a 30000 ms limit makes a pick that never finishes fail the
		// test instead of hanging it.
		Task<bool> grown = Task.Run(() => Until(() => Last == 200, 10));
		Assert.True(grown.Wait(30000) && grown.Result);
	}

	[Fact]
	public void FirstLayoutStartsFromThePoolsPosition()
	{
		Home();
		Persistent<ObjectPool>.Instance.transform.position = new Vector3(0, 0, 1000);
		Do("tap PlayButton", "tap SelectButton", "tap lsCountryLevelButton");
		// With the pool at z 1000, the blocks run from 1000 − 400 = 600 to 1100.
		Assert.Equal(new[] { 600, 700, 800, 900, 1000, 1100 }, Road().Select(b => int.Parse(b.Split(' ')[0])));
	}

	[Fact]
	public void AfterGameOverTheNextRequestLaysTheRoadOutAgain()
	{
		Crash();
		Assert.True(Last > 100);
		Do("tap ReplayButton");
		Assert.Equal(100f, Last);
		// A replay resets Last to 100 and lays out the six blocks from -400 again.
		Assert.Equal(new[] { -400, -300, -200, -100, 0, 100 }, Road().Select(b => int.Parse(b.Split(' ')[0])));
	}
}

public class TrafficLaneRules : RulePlay
{
	[Fact]
	public void OneWayTrafficKeepsToTheRoadAndDrivesAhead()
	{
		Race();
		float[] lanes = Values.lanePosition;
		for (int second = 0; second < 6; second++)
		{
			Do("wait 1");
			foreach (TrafficAI car in Live<TrafficAI>())
			{
				Assert.InRange(car.transform.position.x, lanes[0], lanes[3]);
				Assert.True(car.GetComponent<Rigidbody>().velocity.z > 0 && car.transform.forward.z > 0);
			}
		}
	}

	[Fact]
	public void TwoWayOncomingSideIsTurnedRoundAndDrivesAtThePlayer()
	{
		Race("twoWayModeBase");
		float[] lanes = Values.lanePosition;
		for (int second = 0; second < 6; second++)
		{
			Do("wait 1");
			foreach (TrafficAI car in Live<TrafficAI>())
			{
				float x = car.transform.position.x;
				bool left = x < 0;
				// In two-way mode, cars with x below 0 keep to lanes 0 and 1, move toward negative
				// z and face that way. Cars on the right keep to lanes 2 and 3 and drive ahead.
				Assert.InRange(x, left ? lanes[0] : lanes[2], left ? lanes[1] : lanes[3]);
				Assert.Equal(left, car.GetComponent<Rigidbody>().velocity.z < 0);
				Assert.Equal(left, car.transform.forward.z < 0);
			}
		}
		Assert.Contains(Live<TrafficAI>(), car => car.transform.position.x < 0);
		Assert.Contains(Live<TrafficAI>(), car => car.transform.position.x > 0);
	}
}
