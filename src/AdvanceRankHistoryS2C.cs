/*
 * Paged reply holding the page number and a list of entries, each with a date, a rank, a stage,
 * praise and a reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdvanceRankHistoryS2C
{
    public class Item
    {
        public string date;
        public string rank;

        public int stage;
        public int praise;
        public int reward;
    }

    public List<Item> items;
    public int page;
}
