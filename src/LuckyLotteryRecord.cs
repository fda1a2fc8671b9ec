/*
 * Holds the two draw history string lists that the lucky draw screen shows row by row.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuckyLotteryRecord
{
    public List<string> RecordAll;

    public List<string> RecordMy;
}
