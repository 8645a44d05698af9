/*
 * Reaches C# types under CS.IxdeZo.Data from Lua through GameLua.Call and checks what comes back
 * into C#. Integers return as long and floats as double. Enum and ObscuredFloat values keep their
 * own types. A rejected constructor call surfaces as a Lua error.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;
using Xunit;

namespace Game.Tests.Lua
{
    /// <summary>J160: Lua reaches each of the nine wraps in XLua.CSObjectWrap through CS.IxdeZo.Data.</summary>
    [Collection("Game in this process")]
    public class WrapTests
    {
        [Fact]
        public void StageInfoIsBuiltAndReadFromLua()
        {
            var r = GameLua.Call("function() local s = CS.IxdeZo.Data.StageInfo({ ID = 7, BossId = 3 }) return s.ID, s.IsBossStage end");
            Assert.Equal(7L, r[0]);
            Assert.Equal(true, r[1]);
        }

        [Fact]
        public void EDActivityManagerScoreIsReadFromLua()
        {
            var manager = new EDActivityManager { PetActivityTotalScore = 250 };
            Assert.Equal(250L, GameLua.Call("function(m) return m.PetActivityTotalScore end", manager)[0]);
        }

        [Fact]
        public void EDTotalRankManagerResetsFromLua()
        {
            var manager = new EDTotalRankManager { TotalStageRefreshTime = new DateTime(2024, 5, 1) };
            var r = GameLua.Call("function(m) m:ResetRankData() return m.TotalStageRefreshTime end", manager);
            // The ':' call passes m as self, and the assertion requires ResetRankData to set the
            // refresh time to DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, r[0]);
        }

        [Fact]
        public void EquipInfoPositionComesBackAsItsEnum()
        {
            var r = GameLua.Call("function() return CS.IxdeZo.Data.EquipInfo({ ID = 101, EquipPosition = 'Helmet', MatchedType = 'Knight' }).EquipPosition end");
            // Assert.Equal against EquipPos.Helmet passes only if the value returns as a boxed
            // enum, not as a number.
            Assert.Equal(EquipPos.Helmet, r[0]);
        }

        [Fact]
        public void ItemManagerFindsTheItemForLua()
        {
            var manager = new ItemManager();
            var item = new ItemInfo(new ItemData { ID = 7, IColor = "White", ItemFromType = "NotFromDungeon", ThisItemType = "Normal" });
            manager.AllItemDic.Add(7, item);
            // Assert.Same requires Lua to return the exact instance stored under key 7.
            Assert.Same(item, GameLua.Call("function(m) return m:GetItemInfoByID(7) end", manager)[0]);
        }

        [Fact]
        public void JewelBaseInfoTagIsReadFromLua()
        {
            var jewel = new JewelBaseInfo { LocalNameTag = "JEWEL_NAME_3" };
            Assert.Equal("JEWEL_NAME_3", GameLua.Call("function(j) return j.LocalNameTag end", jewel)[0]);
        }

        [Fact]
        public void PurchaseGoldManagerMinutesAreReadFromLua()
        {
            var manager = new PurchaseGoldManager { BaseMin = 90f };
            // The float 90f returns as the double 90.0.
            Assert.Equal(90.0, GameLua.Call("function(m) return m.BaseMin end", manager)[0]);
        }

        [Fact]
        public void PurchaseManagerValueIsSetFromLua()
        {
            var manager = new PurchaseManager();
            var r = GameLua.Call("function(m) m:SetPurchaseValue(12.5) return m.PurchaseValue end", manager);
            // Unboxing r[0] as ObscuredFloat requires the property to return that type. The second
            // check shows that the setter changed the C# object.
            Assert.Equal(12.5f, (float)(ObscuredFloat)r[0]);
            Assert.Equal(12.5f, (float)manager.PurchaseValue);
        }

        [Fact]
        public void ServerDataManagerKeyCountIsReadFromLua()
        {
            var uni = UniData.Instance;
            // The old value is restored in finally, so the shared instance gets it back even when
            // the assertion fails.
            int old = uni.LocalKeyNum;
            uni.LocalKeyNum = 42;
            try
            {
                Assert.Equal(42L, GameLua.Call("function() return CS.IxdeZo.Data.ServerDataManager().TotalKeyNum end")[0]);
            }
            finally
            {
                uni.LocalKeyNum = old;
            }
        }

        /// <summary>A wrap refusing its arguments raises a Lua error, which Lua's pcall catches.</summary>
        [Fact]
        public void WrongArgumentRaisesALuaError()
        {
            // A single string matches no StageInfo constructor. pcall turns the raised error into
            // false plus a message, so Call does not throw.
            var r = GameLua.Call("function() return pcall(CS.IxdeZo.Data.StageInfo, 'stage 7') end");
            Assert.Equal(false, r[0]);
            Assert.Contains("invalid arguments to IxdeZo.Data.StageInfo constructor", (string)r[1]);
        }
    }
}
