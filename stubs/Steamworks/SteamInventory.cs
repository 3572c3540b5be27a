// Stand-in for the Steamworks.NET bindings (Steamworks): the local user's Steam inventory, empty unless test code adds to Items.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamInventory
    {
        // The stand-in's own inventory: nothing is bought here, so it starts empty.
        public static readonly List<SteamItemDetails_t> Items = new List<SteamItemDetails_t>();

        static int lastResult;
        static readonly Dictionary<int, SteamItemDetails_t[]> results = new Dictionary<int, SteamItemDetails_t[]>();

        public static bool GetAllItems(out SteamInventoryResult_t pResultHandle)
        {
            pResultHandle = new SteamInventoryResult_t(++lastResult);
            results[lastResult] = Items.ToArray();
            return true;
        }

        public static EResult GetResultStatus(SteamInventoryResult_t resultHandle)
        {
            return results.ContainsKey(resultHandle.m_SteamInventoryResult) ? EResult.k_EResultOK : EResult.k_EResultFail;
        }

        // With a null array only the count is given; otherwise the array must hold every item.
        public static bool GetResultItems(SteamInventoryResult_t resultHandle, SteamItemDetails_t[] pOutItemsArray, ref uint punOutItemsArraySize)
        {
            SteamItemDetails_t[] items;
            if (!results.TryGetValue(resultHandle.m_SteamInventoryResult, out items)) return false;
            uint room = punOutItemsArraySize;
            punOutItemsArraySize = (uint)items.Length;
            if (pOutItemsArray == null) return true;
            if (room < items.Length || pOutItemsArray.Length < items.Length) return false;
            Array.Copy(items, pOutItemsArray, items.Length);
            return true;
        }

        public static void DestroyResult(SteamInventoryResult_t resultHandle) { results.Remove(resultHandle.m_SteamInventoryResult); }
    }

    public struct SteamInventoryResult_t
    {
        public int m_SteamInventoryResult;
        public SteamInventoryResult_t(int value) { m_SteamInventoryResult = value; }
    }

    public struct SteamItemDef_t
    {
        public int m_SteamItemDef;
        public SteamItemDef_t(int value) { m_SteamItemDef = value; }
        public static explicit operator int(SteamItemDef_t value) { return value.m_SteamItemDef; }
    }

    public struct SteamItemDetails_t
    {
        public SteamItemDef_t m_iDefinition;
        public ushort m_unQuantity;
    }
}
