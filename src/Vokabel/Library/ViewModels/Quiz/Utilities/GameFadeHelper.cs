using System;
using System.Collections.Generic;
using System.Linq;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities
{
    public class GameFadeHelper
    {
        public static void FadeIn(GameLine line)
        {
            FadeIn(new List<GameLine>() { line });
        }

        /// <summary>
        /// Gives each letter a FadeRatio used to stagger its fade-in. fadePattern is taken from 0 to 6.
        /// Values 0 to 3 make a diagonal sweep in a random direction, 4 and 5 spread outward from
        /// the centre or inward to it, and 6 sets no ratios at all.
        /// </summary>
        public static void FadeIn(IList<GameLine> lines)
        {
            int maxLength = 0;
            for(int i = 0; i < lines.Count; i++)
            {
                maxLength = Math.Max(maxLength, lines[i].Letters.Count);
            }

            Random r = new Random();
            int fadePattern = r.Next(7);

            if (fadePattern < 4)
            {
                bool left_to_right = r.Next(2) > 0;
                bool top_down = r.Next(2)>0;
                // max is the largest letter count plus the number of lines, so diff/max stays
                // below 1. For example, with 2 lines and at most 5 letters, max is 7 and the last
                // letter has (1+4)/7 ≈ 0.71.
                int max = maxLength + lines.Count;

                for (int i = 0; i < lines.Count; i++ )
                {
                    GameLine gameLine = lines[i];

                    for (int j = 0; j < gameLine.Letters.Count; j++)
                    {
                        int diff = 0;
                        if(top_down)
                        {
                            diff += i;
                        }
                        else
                        {
                            diff += lines.Count - 1 - i;
                        }

                        if(left_to_right)
                        {
                            diff += j;
                        }
                        else
                        {
                            diff += gameLine.Letters.Count - 1 - j;
                        }

                        gameLine.Letters[j].FadeRatio = (double)(diff) / (double)max;
                    }
                }
            }
            else if (fadePattern < 6)
            {
                // half is at least 1, so a single letter gets no NaN ratio.
                int half = Math.Max(maxLength / 2, 1);

                for (int i = 0; i < lines.Count; i++)
                {
                    GameLine gameLine = lines[i];

                    for (int j = 0; j < gameLine.Letters.Count; j++)
                    {
                        // The distance from the middle of this line is divided by half of the
                        // longest line.
                        double diff = (double)Math.Abs(j - (gameLine.Letters.Count/2)) / (double)half;

                        if(fadePattern == 5)
                        {
                            diff = 1.0 - diff;
                        }

                        gameLine.Letters[j].FadeRatio = diff;
                    }
                }
            }
         }
    }
}
