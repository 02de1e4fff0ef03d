/*
 * Rounds decimal values to integers that sum to the rounded total by flooring each one and giving
 * the leftover units, one each, to the largest fractional parts, in input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PercentRounder
{
    public static List<int> Compute(params decimal[] numbers)
    {

        var sum = (int) Math.Round(numbers.Sum());

        var percentInfo = numbers.Select((p, index) => new PercentInfo(index, p))
            .OrderByDescending(p => p.Remainder).ToList();

        // Example: 33.4, 33.3 and 33.3 floor to 99 against a total of 100, so the 33.4 entry gets
        // the one spare unit.
        var calculatedPercentTotal = sum - percentInfo.Sum(p => p.Percent);

        foreach (var p in percentInfo)
        {
            if (calculatedPercentTotal == 0)
                break;
            p.Percent += 1;
            calculatedPercentTotal -= 1;
        }

        return percentInfo.OrderBy(p => p.Index).Select(p => p.Percent).ToList();
    }

    public class PercentInfo
    {
        public int Index;
        public int Percent;
        public decimal Remainder;

        public PercentInfo(int index, decimal number)
        {
            Index = index;
            Percent = (int) Math.Floor(number);
            Remainder = (int) ((number%1)*100);
        }
    }
}
