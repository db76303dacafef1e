/*
 * Exercises the hand-held tools in the live scene: throwing and reeling the hook, fishing with its
 * bite, miss and obstacle cases, swing tools and the axe damaging floor tiles, the shark's attack
 * and the spear scare, the torch's lit state, and number-key selection. Each test places the
 * player with Stand, equips with Hand or keys, then advances simulated time with Frame, Wait, Tap
 * or Hold. It then checks inventory counts, busy and fire state, and the notification text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests : World
{
    [Fact]
    public void HookIsThrownLandsAndReelsDebrisIntoTheInventory()
    {
        // Facing 180 degrees from z -2.2 is the spot these tests use for throwing out over water.
        Stand(0f, -2.2f, 180f, 0f);
        Tap(KeyCode.Alpha1);
        Assert.Equal(ItemType.Hook, Player.getActiveItem());
        // Holding and then releasing the button throws the hook, which appears as an object named
        // cam_hook(Clone).
        Hold(KeyCode.Mouse0, 0.5f);
        GameObject hook = GameObject.Find("cam_hook(Clone)");
        // Steps at most 200 frames until the hook drops below y 0, so the loop ends even if it
        // never lands.
        for (int i = 0; i < 200 && hook.transform.position.y >= 0; i++)
        {
            Frame();
        }
        // Spawns a copy of the first item prefab just beyond the hook so reeling in can collect
        // it.
        Item debris = Object.Instantiate(ItemSystem.Singleton.itemPrefabs[0].GetComponent<Item>());
        debris.transform.position = hook.transform.position + new Vector3(0, 0.15f, 1.5f);
        Frame();
        Tap(KeyCode.Mouse0);
        Wait(4f);
        Assert.False(Player.isBusy());
        // Counts by the debris's own type, so whichever prefab sits at index 0, exactly one must
        // reach the inventory.
        Assert.Equal(1, Count(debris.type));
    }

    [Fact]
    public void FishingCatchesAfterABiteNothingBeforeAndStopsOnTheRaft()
    {
        Stand(0f, -2.2f, 180f, 0f);
        Hand(ItemType.FishingRod);
        FishingRodFloater floater = Player.fishingRodFloater.GetComponent<FishingRodFloater>();
        // Six seconds after the cast, a fish should have bitten and the floater should have
        // stopped.
        Hold(KeyCode.Mouse0, 0.6f);
        Wait(6f);
        Assert.Equal(FishingRoadFloaterState.CaughtByFishAndStopped, floater.state);
        Tap(KeyCode.Mouse0);
        Wait(1f);
        // Either fish species may be caught, so only their sum is checked.
        Assert.Equal(1, Count(ItemType.CodFish) + Count(ItemType.TenchFish));
        Assert.StartsWith("你抓到了", Notice);

        // The second cast is reeled in as soon as the floater reaches Waiting, before any bite, so
        // nothing is caught.
        Hold(KeyCode.Mouse0, 0.6f);
        for (int i = 0; i < 100 && floater.state != FishingRoadFloaterState.Waiting; i++)
        {
            Frame();
        }
        Assert.Equal(FishingRoadFloaterState.Waiting, floater.state);
        Frame();
        Tap(KeyCode.Mouse0);
        Wait(1f);
        Assert.Equal("抱歉，这次没有钓到鱼。再试一次！", Notice);

        // From z 1.5 the cast lands on the raft instead of water, so the floater ends in
        // HitObstacle.
        Stand(0f, 1.5f, 180f, 0f);
        Hold(KeyCode.Mouse0, 0.3f);
        Wait(2f);
        Assert.Equal(FishingRoadFloaterState.HitObstacle, floater.state);
        Assert.Equal("你只能在水里钓鱼。", Notice);
    }

    [Fact]
    public void ToolsSwingAndTheAxeBreaksRaftPiecesForAPlank()
    {
        foreach (ItemType tool in new[] { ItemType.Spear, ItemType.Hammer, ItemType.Crowbar })
        {
            Hand(tool);
            Tap(KeyCode.Mouse0);
            Assert.True(Player.isBusy());
            Wait(1f);
            Assert.False(Player.isBusy());
        }
        Stand(0f, 0f, 180f, 80f);
        Hand(ItemType.Axe);
        Buildable floor = BuildSystem.Singleton.build.First(b => b.gridX == 0 && b.gridZ == 0);
        Assert.Equal(0.25f, floor.GetComponent<MeshRenderer>().material.color.r);
        Tap(KeyCode.Mouse0);
        Wait(1f);
        // One axe hit leaves the floor at 75 health, and three more hits destroy it.
        Assert.Equal("你损坏了地板健康值剩余：75!", Notice);
        for (int i = 0; i < 3; i++)
        {
            Tap(KeyCode.Mouse0);
            Wait(1f);
        }
        Assert.Equal("你摧毁了地板!", Notice);
        // Unity's overloaded == treats a destroyed component as null.
        Assert.True(floor == null);
        Assert.Equal(1, Count(ItemType.Plank));
        // The scene starts with eight floor tiles, so seven remain after this one is destroyed.
        Assert.Equal(7, BuildSystem.Singleton.countBuildablesForType(BuildableType.Floor));
    }

    [Fact]
    public void LastFloorIsNeverTornDown()
    {
        // ToList copies the selection before any damage, so the loop does not enumerate build
        // while pieces are being destroyed.
        foreach (Buildable b in BuildSystem.Singleton.build.Where(b => b.type == BuildableType.Floor).Skip(1).ToList())
        {
            Assert.True(b.applyDamage(100));
        }
        Buildable last = BuildSystem.Singleton.build.First(b => b.type == BuildableType.Floor);
        // The one floor left refuses damage: applyDamage returns false and its health stays at
        // 100.
        Assert.False(last.applyDamage(100));
        Assert.Equal(100, last.health);
        Assert.Equal(1, BuildSystem.Singleton.countBuildablesForType(BuildableType.Floor));
    }

    [Fact]
    public void SharkBitesTheRaftUntilASpearHitScaresItAway()
    {
        SharkAI shark = Find<SharkAI>("Shark");
        // Fifteen seconds lets the shark reach the raft and bite the tile at grid 0,-1, taking off
        // between 1 and 10 health.
        Wait(15f);
        Buildable bitten = BuildSystem.Singleton.build.First(b => b.gridX == 0 && b.gridZ == -1);
        Assert.InRange(bitten.health, 90, 99);
        Stand(0f, -2f, 180f, 70f);
        Hand(ItemType.Spear);
        Tap(KeyCode.Mouse0);
        Wait(0.5f);
        Assert.Equal("你吓跑了鲨鱼！", Notice);
        // Health is recorded after the scare. No change over three more seconds, together with the
        // shark beyond z -5, shows it has left.
        int health = bitten.health;
        Wait(3f);
        Assert.Equal(health, bitten.health);
        Assert.True(shark.transform.position.z < -5f);
    }

    [Fact]
    public void SpearHitOnTheSharksOwnColliderCountsToo()
    {
        SharkAI shark = Find<SharkAI>("Shark");
        // Turns off the child's collider and gives the root its own collider on layer 12, so only
        // the shark's own object can take the spear hit.
        shark.transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;
        shark.gameObject.layer = 12;
        shark.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 0.6f, 1f);
        shark.transform.position = new Vector3(0f, -0.3f, -2.6f);
        Stand(0f, -2f, 180f, 70f);
        Hand(ItemType.Spear);
        Tap(KeyCode.Mouse0);
        Wait(0.5f);
        Assert.Equal("你吓跑了鲨鱼！", Notice);
    }

    [Fact]
    public void TorchSwitchesOnAndOffAndGoesOutUnderWater()
    {
        Hand(ItemType.Torch);
        Assert.True(Player.isPlayerHoldingFire());
        Tap(KeyCode.Mouse0);
        Assert.False(Player.isPlayerHoldingFire());
        Tap(KeyCode.Mouse0);
        Assert.True(Player.isPlayerHoldingFire());
        // Sinking the body to y -3 puts the torch out, and a further click does not relight it
        // there.
        PlayerBody.position = new Vector3(0f, -3f, 0f);
        Frame();
        Assert.False(Player.isPlayerHoldingFire());
        Tap(KeyCode.Mouse0);
        Assert.False(Player.isPlayerHoldingFire());
    }

    [Fact]
    public void NumberKeysSelectQuickInventoryItemsWithTheirHint()
    {
        Give(ItemType.Axe);
        Frame();
        Tap(KeyCode.Alpha2);
        Assert.Equal(ItemType.Axe, Player.getActiveItem());
        Assert.Equal("用这个来破坏木筏或收获棕榈树。", Notice);
        // The Bed was never given, so the request leaves the axe active.
        Tap(KeyCode.Alpha9);
        Player.setActiveItem(ItemType.Bed, true);
        Assert.Equal(ItemType.Axe, Player.getActiveItem());
        Tap(KeyCode.Alpha1);
        Assert.Equal(ItemType.Hook, Player.getActiveItem());
    }
}
