/*
 * Collects position/value samples, turns each batch into a sorted profile, smooths it against the
 * previous batch and splits it into equal-width zones across the web. AddSample fills a catch
 * buffer. GetProfile moves that buffer into the profile buffer, takes the web edge and width from
 * the display data and sorts by position. From its second call on, it also averages with the
 * previous profile and writes per-zone averages and an overall average to its ref outputs. Each
 * profile then becomes the previous one, and Reset clears the state so the next profile is not
 * averaged.
 */
using System;
using System.Text;

namespace DraroRio
{
    public class ZoneBufferClass
    {
        /// <summary>
        /// Each row holds a [position, value] pair. One size constant is shared by all four
        /// buffers, so none holds more than 3000 samples.
        /// </summary>
        private float[,] CatchBuffer = new float[CatchBufferSize, 2];
        private const int CatchBufferSize = 3000;
        private int CatchBufferCounter;


        private float[,] ProfileBuffer = new float[CatchBufferSize, 2];
        private float[,] PrevProfileBuffer = new float[CatchBufferSize, 2];
        private int ProfileCounter;
        private int PrevProfileCounter;
        private float[,] AveragedBuffer = new float[CatchBufferSize, 2];
        private int AveragedCounter;
        /// <summary>
        /// False until one profile has been stored, so the first GetProfile after construction or
        /// Reset writes no output.
        /// </summary>
        private bool PrevSet;

        private int Zones;
        private float ZoneWidth;

        public bool ReadyToReceive;

        public ZoneBufferClass()
        {
            CatchBufferCounter = 0;
            PrevSet = false;
            ZoneWidth = 0;
            Zones = 0;
            this.ReadyToReceive = false;
        }

        private float WebWidth { get; set; }

        private float WebEdge { get; set; }

        public void AddSample(float pos, float fltVal)
        {
            // Samples beyond the 3000th before the next GetProfile are dropped without notice.
            if (CatchBufferCounter < CatchBufferSize)
            {
                CatchBuffer[CatchBufferCounter, 0] = pos;
                CatchBuffer[CatchBufferCounter, 1] = fltVal;
                CatchBufferCounter++;
            }
        }

        public string GetProfile(int zones, ref object[] OutputArray, ref float OutputAverage, UnitStructures.DisplayDataClass Disp)
        {
            string ErrorString = string.Empty;

            // get all catch samples to profile buffer
            Buffer.BlockCopy(CatchBuffer, 0, ProfileBuffer, 0, (CatchBuffer.Length * sizeof(float)));
            // The block copy above moves the whole catch buffer, 3000 rows of two floats (24000
            // bytes), because a 2D array is stored row by row. The counter records how many rows
            // hold real samples.
            ProfileCounter = CatchBufferCounter;
            CatchBufferCounter = 0;
            Array.Clear(CatchBuffer, 0, CatchBuffer.Length);

            bool bProcess = false;
            //wait for displaydata
            if (Disp != null && Disp.Collected == true)
            {
                bProcess = true;
                WebEdge = (float)Disp.RawMotorEdgeValue;
                WebWidth = (float)Disp.RawWidthValue;

                // if zones changed during icache - sort it out on next profile
                if (Zones != zones)
                {
                    Zones = zones;
                }

                // ensure no div by zero error
                if (WebWidth > 0)
                {
                    // If the width is not positive, ZoneWidth keeps the value from the last
                    // profile. Example: width 300 over 3 zones gives 100.
                    ZoneWidth = WebWidth / Zones;
                }
            }

            // sort sequential data
            SortProfileBuffer();

            // if previous profile average
            if (PrevSet == true)
            {
                // Output is written only when a previous profile exists and display data was
                // collected. In every other case the ref outputs are left untouched, but the
                // profile is still stored as the previous one.
                if (bProcess == true)
                {
                    AverageAgainstPreviousProfile();
                    OutputAverage = DivedToZones(ref OutputArray);
                }
            }

            // copy latest profile
            Array.Copy(ProfileBuffer, PrevProfileBuffer, ProfileBuffer.Length);
            PrevProfileCounter = ProfileCounter;

            // delete probuffer and counter
            Array.Clear(ProfileBuffer, 0, ProfileBuffer.Length);
            ProfileCounter = 0;
            PrevSet = true;

            // ErrorString is never assigned, so the result is always empty.
            return ErrorString;
        }


        /// <summary>
        /// Pairs each current sample with the first previous sample at or beyond its position, or
        /// with the last previous sample if none is. The scan restarts at index 0 for every sample,
        /// and the mean of the two values is stored at the current position. Example: with previous
        /// positions 10, 20 and 30, a sample at 15 is averaged with the one at 20, and a sample at
        /// 35 with the one at 30.
        /// </summary>
        private void AverageAgainstPreviousProfile()
        {
            Array.Clear(AveragedBuffer, 0, AveragedBuffer.Length);
            for (int i = 0; i < ProfileCounter; i++)
            {
                int j = 0;
                float dblPos = ProfileBuffer[i, 0];
                float dblVal = ProfileBuffer[i, 1];

                // find x position corresponding to thing
                while ((dblPos > PrevProfileBuffer[j, 0]) && (j < PrevProfileCounter - 1))
                {
                    j++;
                }

                float dblPrevVal = PrevProfileBuffer[j, 1];
                AveragedBuffer[i, 0] = dblPos;
                AveragedBuffer[i, 1] = (dblPrevVal + dblVal) / 2;
            }
            AveragedCounter = ProfileCounter;
        }

        /// <summary>
        /// Appends the first rowLength rows to sb, with all positions on one line and all values on
        /// the next.
        /// </summary>
        private void DebugDisplay2D(ref StringBuilder sb, string strMessage, float[,] arr, int rowLength)
        {
            sb.Append("\n" + strMessage);

            // rows
            for (int j = 0; j < 2; j++)
            {
                for (int k = 0; k < rowLength; k++)
                {
                    sb.Append(string.Format("{0}  ", arr[k, j]));
                }
                sb.Append(Environment.NewLine + Environment.NewLine);
            }
        }

        /// <summary>
        /// Acts only once display data with a non-zero edge has been taken. The previous-profile
        /// buffer stays filled, but clearing PrevSet stops it from being averaged against.
        /// </summary>
        public void Reset()
        {
            if (WebEdge != 0)
            {
                Array.Clear(CatchBuffer, 0, CatchBuffer.Length);
                Array.Clear(ProfileBuffer, 0, ProfileBuffer.Length);
                CatchBufferCounter = 0;

                WebWidth = 0;
                WebEdge = 0;
                Zones = 0;
                PrevSet = false;
                ReadyToReceive = false;
            }
        }

        /// <returns>Average of zones.</returns>
        private float DivedToZones(ref object[] flDest)
        {
            // Walks the averaged samples in position order. A zone closes when a sample passes the
            // zone's right boundary (the first is WebEdge + ZoneWidth), and the mean of that
            // zone's values goes to the next slot. Example: edge 100, width 300 and 3 zones give
            // boundaries 200 and 300. Samples (150,2), (180,4), (250,6) and (350,8) then give
            // zones 3, 6 and 8 and an overall average of 5.
            try
            {

                float firstEdge = WebEdge + ZoneWidth;
                int zoneIndex = 0, counter = 0;
                float zoneValue = 0, sum = 0;
                bool cont = false;

                for (int i = 0; i < AveragedCounter; i++)
                {
                    sum += AveragedBuffer[i, 1];

                    do
                    {
                        cont = false;
                        if (AveragedBuffer[i, 0] < firstEdge)
                        {
                            // increase zone value
                            cont = true;
                            zoneValue += AveragedBuffer[i, 1];
                            counter++;
                        }

                        // A zone closes on a sample past the boundary or on the last sample. When
                        // a past-boundary sample closes it, the do loop moves the boundary on and
                        // checks the same sample again.
                        if ((!cont) || (i == AveragedCounter - 1))
                        {
                            if (counter > 0)
                            {
                                if (zoneValue != 0)
                                {
                                    zoneValue = zoneValue / counter;
                                }

                                flDest[zoneIndex++] = zoneValue;
                            }
                            zoneValue = 0;
                            counter = 0;

                            // Reaching the last zone pushes its boundary out by an extra width. In
                            // the example, the last boundary becomes 500 rather than 400.
                            if (zoneIndex == Zones - 1)
                            {
                                firstEdge += ZoneWidth;
                            }

                            firstEdge += ZoneWidth;
                        }// new zone

                    } while ((!cont) && (zoneIndex < Zones));

                    if (zoneIndex >= Zones)
                        break;
                }

                // The overall average covers each sample read before the loop stopped. It is 0
                // when that total is zero or negative.
                if (sum > 0 && AveragedCounter > 0)
                {
                    return sum / AveragedCounter;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception ex)
            {
                // Any exception, such as OutputArray having fewer slots than zones, returns 0, and
                // slots already written keep their values.
                string msg = ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Sorts the profile by position, moving each value with its position, and returns the swap
        /// count, which GetProfile does not use. A first pass swaps mirrored pairs (first with
        /// last, moving inward) when they are out of order. Bubble passes then repeat until one
        /// pass makes no swap.
        /// </summary>
        private int SortProfileBuffer()
        {
            bool flagSwapped;
            int intNumSwaps = 0;

            if (ProfileCounter > 0)
            {

                #region CeilCocktailSort
                // CeilCocktailSort - up to 30 % faster than bubblesort
                // CeilBubbleSort sorts with highest number at end, CeilCocktailSort just with more efficiency
                // http://www.codecodex.com/wiki/Bubble_sort#C

                // start index for primary loop
                int first = 0;

                // end index for primary loop
                int last = ProfileCounter - 1;

                do
                {
                    if (ProfileBuffer[first, 0] > ProfileBuffer[last, 0])
                    {
                        Swap(ProfileBuffer, first, last);
                        // number of swaps
                        intNumSwaps++;
                    }
                    first++;
                    last--;
                }
                while (last - first > 0);

                do
                {
                    flagSwapped = false;

                    // as long as least element is greater than other sorted values
                    for (int i = 1; i < ProfileCounter; i++)
                    {

                        if (ProfileBuffer[i - 1, 0] > ProfileBuffer[i, 0])
                        {
                            Swap(ProfileBuffer, i - 1, i);
                            flagSwapped = true;
                            // number of swaps
                            intNumSwaps++;
                        } // end if sort

                    } // end for

                } while (flagSwapped);

                #endregion

            }
            return intNumSwaps;

        }

        private void Swap(float[,] array, int firstIndex, int secondIndex)
        {
            float tempFlow = array[firstIndex, 1];
            float tempPosition = array[firstIndex, 0];
            array[firstIndex, 0] = array[secondIndex, 0];
            array[firstIndex, 1] = array[secondIndex, 1];
            array[secondIndex, 0] = tempPosition;
            array[secondIndex, 1] = tempFlow;
        }

    }
}
