/*
 * Checks level-scaled values, the reflective cloner and a build spawn's side rules. Each fact
 * builds its own objects and shares no state with the others. The value tests pin exact results of
 * lfloat and nfloat for given levels and difficulties. The cloner test changes the source after
 * cloning, so any shared reference would show in the copy. The spawn test switches WhoCanBuild on
 * one component and asks it about four players.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests
    {
        [Fact]
        public void LevelCurvesAddTheirRangeAndDifficulty()
        {
            // The second curve takes DifficultyLevel.Hard first. Its 100 appears in the expected
            // Hard sum at level 2, while neither Easy expectation carries it.
            var value = new lfloat(10, 2, 1) { new Curve(2, 5, 1, 0.5f), new Curve(DifficultyLevel.Hard, 1, 3, 100) };
            Assert.Equal(10f, value.GetValue(1, DifficultyLevel.Easy), 3);
            // Expected values are written as sums so their parts stay visible: this one is 27, the
            // Hard case at level 2 is 114 and the Hard case at level 6 is 45.
            Assert.Equal(10 + 2 * 3 + 9 + 1 + 1f, value.GetValue(4, DifficultyLevel.Easy), 3);
            Assert.Equal(10 + 2 + 1 + 1 + 100f, value.GetValue(2, DifficultyLevel.Hard), 3);
            Assert.Equal(10 + 2 * 5 + 25f, value.GetValue(6, DifficultyLevel.Hard), 3);
            // A fractional base of 1.14 is expected to come out as the integer 2.
            Assert.Equal(2, new lfloat(1.14f, 0).GetIntValue(1, DifficultyLevel.Easy));
            Assert.Equal(1.5f, new lfloat(new[] { new Curve(2, 5, 1, 0.5f) }).GetValue(3, DifficultyLevel.Easy), 3);
            // ApplyKoef is called with 5 and 0.1 each time. With the third argument at 3 it
            // expects 6, at 5 it expects 7.5, and at 0 it expects 4.75, so it can lower the value
            // as well as raise it.
            Assert.Equal(5f + 5 * 0.1f * 2, lfloat.ApplyKoef(5f, 0.1f, 3, 5), 3);
            Assert.Equal(5f + 5 * 0.5f, lfloat.ApplyKoef(5f, 0.1f, 5, 5), 3);
            Assert.Equal(5f - 5 * 0.05f, lfloat.ApplyKoef(5f, 0.1f, 0, 5), 3);
            // nfloat gives an integer at level 2, but no value at all at level 4.
            var nullable = new nfloat { new Curve(DifficultyLevel.Hard, 1, 9, 7), new Curve(1, 3, 2.9f) };
            Assert.Equal(2, nullable.GetIntValue(2));
            Assert.Null(nullable.GetIntValue(4));
        }

        /// <summary>
        /// Clone adds 100 to level, so an item that went through Clone can be told apart from a
        /// shared or plainly copied one.
        /// </summary>
        public class Item
        {
            public int level;
            public Item Clone() { return new Item { level = level + 100 }; }
        }

        public class Cloneable
        {
            public int number;
            public string text;
            public lfloat value;
            public List<Item> values;
            public Dictionary<int, Item> table;
            public HashSet<int> set;
            public int[] levels;
        }

        /// <summary>
        /// Holds a Cloneable in a type the cloner is expected to refuse, with an exception whose
        /// message contains Cannot clone.
        /// </summary>
        public class Uncloneable
        {
            public Cloneable inner;
        }

        [Fact]
        public void ClonerCopiesCollectionsAndClonesTheirItems()
        {
            var source = new Cloneable
            {
                number = 3, text = "t", value = new lfloat(4, 1),
                values = new List<Item> { new Item { level = 1 }, null },
                table = new Dictionary<int, Item> { { 1, new Item { level = 2 } } },
                set = new HashSet<int> { 5 }, levels = new[] { 7 },
            };
            // The source's list, table and set are changed right after cloning. The copy still has
            // 2 items, its table entry and only the 5, which shows the collections were not
            // shared.
            var copy = Cloner.Clone(source);
            source.values.Add(new Item());
            source.table.Clear();
            source.set.Add(6);
            Assert.Equal(3, copy.number);
            Assert.Equal("t", copy.text);
            Assert.NotSame(source.value, copy.value);
            Assert.Equal(5f, copy.value.GetValue(2, DifficultyLevel.Easy), 3);
            Assert.Equal(2, copy.values.Count);
            // 101 is the source level 1 plus the 100 added by Item.Clone, so list items went
            // through Clone. The null entry stays null, and the table value gets the same
            // treatment, 2 becoming 102.
            Assert.Equal(101, copy.values[0].level);
            Assert.Null(copy.values[1]);
            Assert.Equal(102, copy.table[1].level);
            Assert.Equal(new HashSet<int> { 5 }, copy.set);
            Assert.Equal(new[] { 7 }, copy.levels);
            Assert.NotSame(source.levels, copy.levels);
            var error = Assert.Throws<Exception>(() => Cloner.Clone(new Uncloneable { inner = source }));
            Assert.Contains("Cannot clone", error.Message);
        }

        [Fact]
        public void SpawnLetsOnlyItsSideBuild()
        {
            EngineHost.Reset();
            var slot = new GameObject("slot");
            slot.AddComponent<Slot>();
            var spawn = slot.AddComponent<BuildingSpawn>();
            var human = new PlayerClass(Player.Human, PlayerControl.Human, Race.Human, "human");
            var network1 = new PlayerClass(Player.Network1, PlayerControl.Network, Race.Human, "one");
            var network2 = new PlayerClass(Player.Network2, PlayerControl.Network, Race.Human, "two");
            var computer = new PlayerClass(Player.Computer, PlayerControl.Computer, Race.Human, "computer");
            // With Human, the human and Network1 players may build. Computer admits the computer
            // and Network2 instead, All admits everyone and None admits no one.
            spawn.WhoCanBuild = WhoCanBuildEnum.Human;
            Assert.True(spawn.IsAllowedToBuid(human) && spawn.IsAllowedToBuid(network1));
            Assert.False(spawn.IsAllowedToBuid(computer) || spawn.IsAllowedToBuid(network2));
            spawn.WhoCanBuild = WhoCanBuildEnum.Computer;
            Assert.True(spawn.IsAllowedToBuid(computer) && spawn.IsAllowedToBuid(network2));
            Assert.False(spawn.IsAllowedToBuid(human));
            spawn.WhoCanBuild = WhoCanBuildEnum.All;
            Assert.True(spawn.IsAllowedToBuid(network1));
            spawn.WhoCanBuild = WhoCanBuildEnum.None;
            Assert.False(spawn.IsAllowedToBuid(human));
            // A value outside the enum is expected to throw rather than give an answer.
            spawn.WhoCanBuild = (WhoCanBuildEnum)9;
            Assert.Throws<Exception>(() => spawn.IsAllowedToBuid(human));
        }
    }
}
