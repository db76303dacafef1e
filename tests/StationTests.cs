/*
 * Plays the placeable stations through the World harness: previewing and placing, water purifying,
 * cooking, growing, chests, the bed, and the public calls that create, find, save and delete
 * placed objects. Station places an item of the given type at (0, 0.3, -1) and returns its
 * component. A fact then positions the player with Stand, puts an item in hand with Hand and taps
 * keys, and checks the notice text, inventory counts and station state. Waits of 11 s, 21 s and 31
 * s let each station's process finish before its button or state is checked.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StationTests : World
{
    static T Station<T>(ItemType t) where T : Component
    {
        return Place(t, 0f, 0.3f, -1f).GetComponent<T>();
    }

    [Fact]
    public void StationIsPreviewedRotatedAndPlaced()
    {
        Stand(0f, 0f, 0f, 60f);
        Hand(ItemType.Cooker);
        Assert.True(Player.isPlacingItemOnMap());
        // One frame brings up the preview, a Cooker whose collider stays off until it is placed.
        Frame();
        GameObject preview = GameObject.FindObjectsOfType<Cooker>().Single().gameObject;
        // The preview sits ahead of the player, between 0.6 and 0.8 along z.
        Assert.InRange(preview.transform.position.z, 0.6f, 0.8f);
        Assert.False(preview.GetComponent<BoxCollider>().enabled);
        // R turns the preview to 90 degrees about y.
        Tap(KeyCode.R);
        Assert.Equal(90f, preview.transform.eulerAngles.y, 1);
        // Placing gives the notice, lists the object in createdObjects, turns its collider on,
        // takes the cooker from the inventory and empties the hand.
        Tap(KeyCode.Mouse0);
        Assert.Equal("恭喜，你建造了一个锅!", Notice);
        Assert.Contains(preview, Player.createdObjects);
        Assert.True(preview.GetComponent<BoxCollider>().enabled);
        Assert.Equal(0, Count(ItemType.Cooker));
        Assert.Equal(ItemType.None, Player.getActiveItem());
    }

    [Fact]
    public void MugIsFilledAtSeaPurifiedCollectedAndDrunk()
    {
        Station<WaterPurifier>(ItemType.WaterPurifier);
        Stand(0f, 0f, 0f, 60f);
        Hand(ItemType.EmptyMug);
        Tap(KeyCode.Mouse0);
        // Tapping away from the water gives only this notice; filling needs the stance below, at z
        // -2.2.
        Assert.Equal("你必须在水边才能灌满杯子。走近点。", Notice);
        Stand(0f, -2.2f, 180f, 60f);
        Tap(KeyCode.Mouse0);
        Assert.Equal(ItemType.SaltWaterMug, Player.getActiveItem());
        Stand(0f, 0f, 180f, 45f);
        // Tapping with the salt water mug at the purifier starts purifying.
        Tap(KeyCode.Mouse0);
        Assert.Equal("你开始了水源的净化。在它完成前请耐心等待。", Notice);
        Wait(11f);
        Assert.True(Host.Click("收集"));
        Frame();
        // Once collected, the collect button is no longer drawn.
        Assert.False(OnScreen("收集"));
        PlayerLifeFunctionsSystem.Singleton.thirst = 10f;
        Player.setActiveItem(ItemType.DrinkableWaterMug, false);
        Tap(KeyCode.Mouse0);
        // Drinking the purified water raises thirst from 10 to 50 (+40) and hands back the empty
        // mug.
        Assert.Equal(50f, PlayerLifeFunctionsSystem.Singleton.thirst, 0);
        Assert.Equal(ItemType.EmptyMug, Player.getActiveItem());
    }

    [Fact]
    public void FishIsCookedCollectedAndEatenAndRawFoodEatenToo()
    {
        Cooker cooker = Station<Cooker>(ItemType.Cooker);
        Stand(0f, 0f, 180f, 45f);
        Hand(ItemType.CodFish);
        Tap(KeyCode.Mouse0);
        Assert.Equal(CookerState.Cooking, cooker.state);
        Wait(11f);
        Assert.True(Host.Click("收集"));
        Assert.Equal(1, Count(ItemType.CookedCodFish));
        PlayerLifeFunctionsSystem life = PlayerLifeFunctionsSystem.Singleton;
        life.hunger = 10f;
        life.health = 50f;
        Player.setActiveItem(ItemType.CookedCodFish, false);
        Tap(KeyCode.Mouse0);
        // Cooked cod takes hunger from 10 to 45 (+35) and health from 50 to 60 (+10).
        Assert.Equal(45f, life.hunger, 0);
        Assert.Equal(60f, life.health, 0);
        Stand(0f, 0f, 0f, 0f);
        Hand(ItemType.Potato);
        // In this stance a tap eats the potato raw: hunger goes from 45 to 60 (+15) and no potato
        // is left.
        Tap(KeyCode.Mouse0);
        Assert.Equal("你吃了生土豆。", Notice);
        Assert.Equal(60f, life.hunger, 0);
        Assert.Equal(0, Count(ItemType.Potato));
    }

    [Fact]
    public void PotatoesAndPalmsGrowAndAreHarvested()
    {
        Station<SeedBox>(ItemType.SeedPot);
        Stand(0f, 0f, 180f, 45f);
        Hand(ItemType.Potato);
        Tap(KeyCode.Mouse0);
        Assert.Equal("你种植了土豆。在它长成之前请耐心等待……", Notice);
        Wait(21f);
        Assert.True(Host.Click("收获"));
        // The harvest leaves 2 potatoes in the inventory.
        Assert.Equal(2, Count(ItemType.Potato));

        PalmBox palm = Place(ItemType.PalmBox, 1.2f, 0.3f, 0f).GetComponent<PalmBox>();
        Stand(0f, 0f, 90f, 30f);
        Hand(ItemType.Seeds);
        Tap(KeyCode.Mouse0);
        Assert.Equal(PalmBoxState.Growing, palm.state);
        Wait(31f);
        Stand(0f, 0f, 90f, 0f);
        Hand(ItemType.Axe);
        Tap(KeyCode.Mouse0);
        Wait(1f);
        Assert.Equal("你砍倒了棕榈树！", Notice);
        // Felling the grown palm gives 4 planks and 2 seeds and leaves the box Empty for another
        // planting.
        Assert.Equal(4, Count(ItemType.Plank));
        Assert.Equal(2, Count(ItemType.Seeds));
        Assert.Equal(PalmBoxState.Empty, palm.state);
    }

    [Fact]
    public void ChestOpensAndMovesItemsInAndOut()
    {
        Chest chest = Station<Chest>(ItemType.Chest);
        Assert.True(Host.Click("开"));
        Frame();
        Give(ItemType.Plank, 5);
        Assert.True(UIInventory.Singleton.MoveToChest(ItemType.Plank, 5));
        Frame();
        // The chest lists its contents as name x count.
        Assert.Equal("箱子: 木板x5", UIInventory.Singleton.MovingItemsText.text);
        Assert.True(UIInventory.Singleton.TakeFromChest(ItemType.Plank, 2));
        Assert.Equal(2, Count(ItemType.Plank));
        // Taking 2 back leaves 3 in the chest, and moving items in completes the hide-in-chest
        // achievement.
        Assert.Equal(3, chest.calculateTotalItemCount(ItemType.Plank));
        Assert.True(ScoreSystem.achievements[GameAchievment.HideAnyItemInChest].completed);
    }

    [Fact]
    public void ChestKeepsItsCapacityAndTakesAllOrNothing()
    {
        Chest chest = Station<Chest>(ItemType.Chest);
        Give(ItemType.Scrap, 85);
        // Stacks hold 10, as the 10 and 2 split of 12 ropes below shows, and the chest holds 80 in
        // all, 8 stacks; 75 scrap fill 7 stacks and 5 of an eighth, so no stack is free for rope.
        Assert.True(chest.tryAddItem(ItemType.Scrap, 75));
        Give(ItemType.Rope, 6);
        Assert.False(chest.tryAddItem(ItemType.Rope, 6));
        // 5 more scrap bring the eighth stack to 10 and the total to 80, after which even 1 more
        // is refused, and 85 - 80 = 5 stay in the inventory.
        Assert.True(chest.tryAddItem(ItemType.Scrap, 5));
        Assert.False(chest.tryAddItem(ItemType.Scrap, 1));
        Assert.Equal(5, Count(ItemType.Scrap));
        Assert.False(chest.tryAddItem(ItemType.Plank, 1));
        // Asking for 81 of 80 takes nothing.
        Assert.False(chest.takeItem(ItemType.Scrap, 81));
        Assert.Equal(80, chest.calculateTotalItemCount(ItemType.Scrap));
        // The 80 - 13 = 67 left are kept as six stacks of 10 and one of 7, which leaves 80 - 67 =
        // 13 places for scrap.
        Assert.True(chest.takeItem(ItemType.Scrap, 13));
        Assert.Equal(7, chest.items.Count);
        Assert.Equal(7, chest.items.Last().count);
        Assert.Equal(13, chest.calculateAvailablePlaceFor(ItemType.Scrap));
    }

    [Fact]
    public void BedSleepsHealthBackAndTimeOn()
    {
        Station<BedScript>(ItemType.Bed);
        PlayerLifeFunctionsSystem.Singleton.health = 40f;
        // Sleeping at 22:00 must heal to 100 and set the clock to 6:00, eight hours on across
        // midnight.
        CoreGameplay.Singleton.timeofdaymanager.timeline = 22f;
        Assert.True(Host.Click("睡觉"));
        Assert.Equal(100f, PlayerLifeFunctionsSystem.Singleton.health);
        Assert.Equal(6f, CoreGameplay.Singleton.timeofdaymanager.timeline, 1);
    }

    [Fact]
    public void PublicCallsOnPlacedObjects()
    {
        GameObject torch = Place(ItemType.StandingTorch, 1f, 0.3f, 0f);
        GameObject chest = Place(ItemType.Chest, -1f, 0.3f, 0f);
        Assert.Equal(ItemType.StandingTorch, ItemSystem.findItemTypeForObject(torch));
        Assert.Equal(ItemType.None, ItemSystem.findItemTypeForObject(PlayerBody.gameObject));
        Assert.Null(ItemSystem.createItemOfType(ItemType.Plank));
        // From (3, 0.3, 0) the nearest torch is the one at x 1, 2 units away.
        Assert.Equal(2f, Player.findMinDistToNearestStandingTorch(new Vector3(3f, 0.3f, 0f)), 3);
        // The chest stands at x -1, not at (1, 0.3, 0), so only the torch is removed and
        // createdObjects keeps the chest.
        Player.destroyObjectOfTypeAt(ItemType.Chest, 1f, 0.3f, 0f);
        Player.destroyObjectOfTypeAt(ItemType.StandingTorch, 1f, 0.3f, 0f);
        Assert.Single(Player.createdObjects);
        Frame();
        // The destroyed torch compares equal to null only after a frame has passed.
        Assert.True(torch == null);
        Assert.Equal(float.MaxValue, Player.findMinDistToNearestStandingTorch(Vector3.zero));

        Chest c = chest.GetComponent<Chest>();
        Give(ItemType.Rope, 12);
        c.tryAddItem(ItemType.Rope, 12);
        MemoryStream ms = new MemoryStream();
        c.writeTo(new BinaryWriter(ms));
        Chest copy = Place(ItemType.Chest, 0f, 0.3f, 1f).GetComponent<Chest>();
        // The stream is rewound so readFrom reads what writeTo wrote, giving the copy the same 10
        // and 2 stacks.
        ms.Position = 0;
        copy.readFrom(new BinaryReader(ms));
        Assert.Equal(new[] { 10, 2 }, copy.items.Select(s => s.count));
        Assert.Equal(12, copy.calculateTotalItemCount(ItemType.Rope));

        Object.Destroy(chest);
        Frame();
        // checkForDeletedObjects drops the chest destroyed through Object.Destroy, leaving only
        // the copy.
        Player.checkForDeletedObjects();
        Assert.Single(Player.createdObjects);
        // deleteCreatedObjects destroys the rest, so after a frame the list is empty and the copy
        // is gone.
        Player.deleteCreatedObjects();
        Frame();
        Assert.Empty(Player.createdObjects);
        Assert.True(copy == null);
    }

    [Fact]
    public void StartTypesPositionsObjectsAndFiles()
    {
        Place(ItemType.StandingTorch, 1f, 0.3f, 0f);
        Place(ItemType.StandingTorch, -3f, 0.3f, 0f);
        // Arguments are passed as text, here a position written "0,0.3,0"; with torches at x 1 and
        // x -3, the nearest is 1 away.
        Assert.Equal(1f, (float)Program.Call("Systems", "PlayerSystem.findMinDistToNearestStandingTorch", new[] { "0,0.3,0" }), 3);
        Chest chest = Place(ItemType.Chest, 0f, 0.3f, 1f).GetComponent<Chest>();
        Assert.Equal(ItemType.Chest, Program.Call("Systems", "ItemSystem.findItemTypeForObject", new[] { "Chest(Clone)" }));
        Give(ItemType.Plank, 15);
        chest.tryAddItem(ItemType.Plank, 15);
        string path = Path.GetTempFileName();
        // Saves the chest to a temporary file, deletes every created object, creates a new chest
        // and loads the file into it, so the 15 planks come back as stacks of 10 and 5.
        Program.Run("call Chest(Clone) Chest.writeTo " + path);
        Program.Run("call Systems PlayerSystem.deleteCreatedObjects");
        Program.Run("call Systems ItemSystem.createItemOfType Chest");
        Program.Run("call Chest(Clone) Chest.readFrom " + path);
        File.Delete(path);
        Assert.Equal(new[] { 10, 5 }, Find<Chest>("Chest(Clone)").items.Select(s => s.count));

        float hour = CoreGameplay.Singleton.timeofdaymanager.timeline;
        // A call on an object that does not exist throws, yet the clock must still have moved on.
        Assert.ThrowsAny<System.Exception>(() => Program.Run("call Nobody Chest.writeTo " + path));
        Assert.True(CoreGameplay.Singleton.timeofdaymanager.timeline > hour);
    }
}
