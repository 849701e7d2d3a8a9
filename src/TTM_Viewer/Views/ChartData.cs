/*
 * A chart point record plus a generator of sample data: GenerateData builds a random walk with one
 * point per day, starting now.
 */
using System;
using System.Collections.ObjectModel;

namespace TTM_Viewer.Views
{
    public class ChartData
    {
        public DateTime Date { get; set; }
        public int Index { get; set; }
        public string Label { get; set; }
        public double Value { get; set; }



        public static ObservableCollection<ChartData> GenerateData(int count)
        {
            var result = new ObservableCollection<ChartData>();

            var random = new Random();

            // The first point is added before the loop, so a count of zero or less still returns
            // one item; its value is an integer from 20 to 39.
            var element = new ChartData
            {
                Date = DateTime.Now,
                Index = 0,
                Value = random.Next(20, 40),
                Label = "Item 0"
            };
            result.Add(element);

            for (int i = 1; i < count; ++i)
            {
                element = new ChartData
                {
                    Date = DateTime.Now.AddDays(i),
                    Index = i,
                    Label = "Item " + i
                };

                // Two separate draws pick the direction and the step, so each value moves less
                // than 1 from the previous one; for example, 25 with a step of 0.3 becomes 25.3 or
                // 24.7.
                if (random.NextDouble() > 0.5)
                    element.Value = result[i - 1].Value + random.NextDouble();

                else
                    element.Value = result[i - 1].Value - random.NextDouble();

                result.Add(element);
            }

            return result;
        }
    }
}
