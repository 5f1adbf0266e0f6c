/*
 * Scores how different two images are by running the earth mover's distance between their color
 * histograms, then scaling the result to a number out of 100. Each pixel's color is rounded to a
 * coarse ARGB key by GetGrossARGB, and pure black pixels are dropped. The remaining pixels are
 * counted per key in a SortedList, optionally with their summed positions. The color_num most
 * frequent keys become a Signature weighted by their share of kept pixels. A ground-distance
 * matrix is filled between the two signatures, and StartCSharpEMD.GetEMD gives the raw distance,
 * which is normalised and raised to the power amplifier. Entry points take file names, bitmaps, or
 * URLs, and the URL path first reads IMGCache or renders the page.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using CSharpEMD;
using CSHTMLToIMG;
namespace EMDColorBasedIMGDistance
{
    public class EMDColorIMGDistance
    {
        /// <summary>
        /// Fills featureDistanceMatrix[i, j] with the Euclidean distance between the four ARGB
        /// channels of feature i of signature1 and feature j of signature2. The caller must size
        /// the matrix [count1, count2]. The largest possible value is sqrt(4 * 255^2) = 510, which
        /// is why the scores divide by 255 * 2. Example: colors differing by 30 in R and 40 in G
        /// give sqrt(900 + 1600) = 50.
        /// </summary>
        private static void GetFeatureDistMatrix_ColorOnly(Signature signature1,  Signature signature2, ref float[,] featureDistanceMatrix)
        {
            for (int i = 0; i < signature1.featuresAndWeights.Count; i++)
            {
                for (int j = 0; j < signature2.featuresAndWeights.Count; j++)
                {
                    featureDistanceMatrix[i, j] = 255 * 2;
                    FeatureAndWeight featureAndWeight1 = (FeatureAndWeight)signature1.featuresAndWeights[i];
                    FeatureAndWeight featureAndWeight2 = (FeatureAndWeight)signature2.featuresAndWeights[j];
                    // featureVectors[0] holds the packed ARGB int that
                    // AddFeaturesToSignature_ColorOnly stored as a string.
                    Color color1 = Color.FromArgb(Convert.ToInt32(featureAndWeight1.feature.featureVectors[0]));
                    Color color2 = Color.FromArgb(Convert.ToInt32(featureAndWeight2.feature.featureVectors[0]));
                    // Alpha is a full channel here, so two colors with the same RGB but alpha 255
                    // and 0 are 255 apart.
                    double a1 = Convert.ToInt32(color1.A);
                    double r1 = Convert.ToInt32(color1.R);
                    double g1 = Convert.ToInt32(color1.G);
                    double b1 = Convert.ToInt32(color1.B);
                    double a2 = Convert.ToInt32(color2.A);
                    double r2 = Convert.ToInt32(color2.R);
                    double g2 = Convert.ToInt32(color2.G);
                    double b2 = Convert.ToInt32(color2.B);
                    featureDistanceMatrix[i, j] = (float)(Math.Sqrt(Math.Pow((a1 - a2), 2) + Math.Pow((r1 - r2), 2) + Math.Pow((g1 - g2), 2) + Math.Pow((b1 - b2), 2)));
                }
            }
        }
        /// <summary>
        /// Adds two parts for each cell: the channel distance of the color-only version times
        /// weight_of_color, and the Euclidean distance between the two colors' pixel centroids
        /// times weight_of_cordinate. Example: R differs by 30, centroids are (0,0) and (30,40),
        /// and the weights are 1 and 0.5. The cell is 30 * 1 + 50 * 0.5 = 55.
        /// </summary>
        private static void GetFeatureDistMatrix_ColorAndCordinate(Signature signature1, Signature signature2, ref float[,] featureDistanceMatrix, double weight_of_color, double weight_of_cordinate)
        {
            for (int i = 0; i < signature1.featuresAndWeights.Count; i++)
            {
                for (int j = 0; j < signature2.featuresAndWeights.Count; j++)
                {
                    featureDistanceMatrix[i, j] = 255 * 2;
                    FeatureAndWeight featureAndWeight1 = (FeatureAndWeight)signature1.featuresAndWeights[i];
                    FeatureAndWeight featureAndWeight2 = (FeatureAndWeight)signature2.featuresAndWeights[j];
                    Color color1 = Color.FromArgb(Convert.ToInt32(featureAndWeight1.feature.featureVectors[0]));
                    // featureVectors[1] and [2] are the centroid x and y, in the order
                    // AddFeaturesToSignature_ColorAndCordinate writes them.
                    double cordinate_x1 = Convert.ToDouble(featureAndWeight1.feature.featureVectors[1]);
                    double cordinate_y1 = Convert.ToDouble(featureAndWeight1.feature.featureVectors[2]);
                    Color color2 = Color.FromArgb(Convert.ToInt32(featureAndWeight2.feature.featureVectors[0]));
                    double cordinate_x2 = Convert.ToDouble(featureAndWeight2.feature.featureVectors[1]);
                    double cordinate_y2 = Convert.ToDouble(featureAndWeight2.feature.featureVectors[2]);
                    double a1 = Convert.ToInt32(color1.A);
                    double r1 = Convert.ToInt32(color1.R);
                    double g1 = Convert.ToInt32(color1.G);
                    double b1 = Convert.ToInt32(color1.B);
                    double a2 = Convert.ToInt32(color2.A);
                    double r2 = Convert.ToInt32(color2.R);
                    double g2 = Convert.ToInt32(color2.G);
                    double b2 = Convert.ToInt32(color2.B);
                    featureDistanceMatrix[i, j] = (float)(Math.Sqrt(Math.Pow((a1 - a2), 2) + Math.Pow((r1 - r2), 2) + Math.Pow((g1 - g2), 2) + Math.Pow((b1 - b2), 2)) * weight_of_color) + (float)(Math.Sqrt(Math.Pow((cordinate_x1 - cordinate_x2), 2) + Math.Pow((cordinate_y1 - cordinate_y2), 2)) * weight_of_cordinate);
                }
            }
        }
        /// <summary>
        /// Turns each pair of int key and int count into one FeatureAndWeight whose feature string
        /// is the key in decimal and whose weight is count / total_pix_num. Callers pass the sum of
        /// the kept counts, so one signature's weights add up to 1; for example, counts 50 and 30
        /// with total 80 give 0.625 and 0.375. The list values must be boxed ints, not
        /// CordinateAndCount.
        /// </summary>
        private static void AddFeaturesToSignature_ColorOnly(ref Signature signature, ref SortedList statistic_of_color, double total_pix_num)
        {
            for (int i = 0; i < statistic_of_color.Count; i++)
            {
                int argb = (int)(statistic_of_color.GetKey(i));
                double count_of_argb = (double)((int)(statistic_of_color.GetByIndex(i)));
                double percentage_of_argb = count_of_argb / (total_pix_num);
                FeatureAndWeight featureAndWeight = new FeatureAndWeight("Color", argb.ToString(), percentage_of_argb);
                signature.featuresAndWeights.Add(featureAndWeight);
            }
        }
        /// <summary>
        /// The feature string has the layout "argb,centerX,centerY";
        /// GetFeatureDistMatrix_ColorAndCordinate reads it back by position, so both must change
        /// together.
        /// </summary>
        private static void AddFeaturesToSignature_ColorAndCordinate(ref Signature signature, ref SortedList statistic_of_color, double total_pix_num)
        {
            for (int i = 0; i < statistic_of_color.Count; i++)
            {
                int argb = (int)(statistic_of_color.GetKey(i));
                // Example: a color seen at (2,4) and (4,6) has count 2 and center (3,5), so with
                // 100 kept pixels its weight is 0.02.
                CordinateAndCount cordinateAndCount = (CordinateAndCount)(statistic_of_color.GetByIndex(i));
                double count_of_argb = (double)(cordinateAndCount.count);
                double percentage_of_argb = count_of_argb / (total_pix_num);
                FeatureAndWeight featureAndWeight = new FeatureAndWeight("Color", argb.ToString() + "," + cordinateAndCount.Center_X + "," + cordinateAndCount.Center_Y, percentage_of_argb);
                signature.featuresAndWeights.Add(featureAndWeight);
            }
        }
        /// <summary>
        /// Rounds each channel down to a multiple of argb_scale_factor, so nearby colors share one
        /// histogram key. It then repacks the channels as A, R, G, B bytes from high to low, the
        /// layout FromArgb reads. Example with factor 32: R=200 becomes 200 / 32 * 32 = 192, and
        /// any channel below 32 becomes 0. A factor of 1 keeps every channel as it is; larger
        /// factors give fewer, coarser keys.
        /// </summary>
        private static int GetGrossARGB(int argb_key, int argb_scale_factor)
        {
            System.Drawing.Color temp_color = System.Drawing.Color.FromArgb(argb_key);
            int tempA = temp_color.A / argb_scale_factor * argb_scale_factor;
            int tempR = temp_color.R / argb_scale_factor * argb_scale_factor;
            int tempG = temp_color.G / argb_scale_factor * argb_scale_factor;
            int tempB = temp_color.B / argb_scale_factor * argb_scale_factor;
            int temp_key = tempA * 256 * 256 * 256 + tempR * 256 * 256 + tempG * 256 + tempB;
            return temp_key; 
        }
        /// <summary>
        /// Loads both files and builds a histogram of rounded colors for each image. It keeps each
        /// image's color_num most frequent keys and returns 100 * (EMD / 510) ^ amplifier. The
        /// images need not share a size, because each weight is a share of that image's own kept
        /// pixels.
        /// </summary>
        public static double CalculateColorBasedEMD_ColorBased(string file_name1, string file_name2, int color_num, double amplifier, int argb_scale_factor)
        {
            Bitmap bit_map1 = new Bitmap(file_name1);
            int H1 = bit_map1.Height;
            int W1 = bit_map1.Width;
            Bitmap bit_map2 = new Bitmap(file_name2);
            int H2 = bit_map2.Height;
            int W2 = bit_map2.Width;
            SortedList statistic_of_color1 = new SortedList();
            SortedList statistic_of_color2 = new SortedList();
            // i walks columns (x) and j walks rows (y), matching GetPixel(x, y).
            for (int i = 0; i < W1; i++)
            {
                for (int j = 0; j < H1; j++)
                {
                    Color temp_color = bit_map1.GetPixel(i, j);
                    int temp_key = temp_color.ToArgb();
                    temp_key = GetGrossARGB(temp_key, argb_scale_factor);

                    // The black test reads the unrounded pixel and ignores alpha, so only exact
                    // R=G=B=0 is skipped. A pixel of 10,10,10 with factor 32 is still counted,
                    // under a key whose color channels are all 0.
                    if (bit_map1.GetPixel(i, j).R == 0 && bit_map1.GetPixel(i, j).G == 0 && bit_map1.GetPixel(i, j).B == 0) { continue; /* 跳過全黑顏色 */ }

                    // The SortedList maps the int key to a boxed int count; the first sighting
                    // stores 1, and each later one replaces it with count + 1.
                    if (statistic_of_color1.Contains(temp_key) == false)
                        statistic_of_color1.Add(temp_key, 1);
                    else
                        statistic_of_color1[temp_key] = (int)statistic_of_color1[temp_key] + 1;
                }
            }
            for (int i = 0; i < W2; i++)
            {
                for (int j = 0; j < H2; j++)
                {
                    Color temp_color = bit_map2.GetPixel(i, j);
                    int temp_key = temp_color.ToArgb();
                    temp_key = GetGrossARGB(temp_key, argb_scale_factor);

                    if (bit_map2.GetPixel(i, j).R == 0 && bit_map2.GetPixel(i, j).G == 0 && bit_map2.GetPixel(i, j).B == 0) { continue; /* 跳過全黑顏色 */ }

                    if (statistic_of_color2.Contains(temp_key) == false)
                        statistic_of_color2.Add(temp_key, 1);
                    else
                        statistic_of_color2[temp_key] = (int)statistic_of_color2[temp_key] + 1;
                }
            }
            // The file overload loaded both images itself, so it releases them once counted.
            bit_map1.Dispose();
            bit_map2.Dispose();

            //分類與排序不同顏色
            #region 分類與排序不同顏色
            SortedList sorted_statistic_of_color1;
            SortedList sorted_statistic_of_color2;

            sorted_statistic_of_color1 = new SortedList();
            sorted_statistic_of_color2 = new SortedList();
            // A selection is made only when there are more distinct keys than color_num; otherwise
            // every key is kept and the same list object is reused.
            if (statistic_of_color1.Count > color_num)
            {
                // Takes the current maximum color_num times, removing it from the source each
                // time, so the cost is about color_num times the number of keys. The strict >
                // keeps the lowest key on a tie, because the SortedList is ordered by key.
                for (int i = 0; i < color_num; i++)
                {
                    // max_num starts at 0 and every stored count is at least 1, so each pass finds
                    // an entry.
                    int max_num = 0;
                    int max_key = 0;
                    int max_i = 0;
                    for (int j = 0; j < statistic_of_color1.Count; j++)
                    {
                        if (((int)(statistic_of_color1.GetByIndex(j))) > max_num)
                        {
                            max_key = ((int)(statistic_of_color1.GetKey(j)));
                            max_num = ((int)(statistic_of_color1.GetByIndex(j)));
                            max_i = j;
                        }
                    }
                    statistic_of_color1.RemoveAt(max_i);
                    // The result is again keyed by color, so its order is by ARGB key rather than
                    // by count. The signature and the matrix are both built from that one order,
                    // so they stay aligned.
                    sorted_statistic_of_color1.Add(max_key, max_num);
                }
            }
            else
            {
                sorted_statistic_of_color1 = statistic_of_color1;
            }
            if (statistic_of_color2.Count > color_num)
            {
                for (int i = 0; i < color_num; i++)
                {
                    int max_num = 0;
                    int max_key = 0;
                    int max_i = 0;
                    for (int j = 0; j < statistic_of_color2.Count; j++)
                    {
                        if (((int)(statistic_of_color2.GetByIndex(j))) > max_num)
                        {
                            max_key = ((int)(statistic_of_color2.GetKey(j)));
                            max_num = ((int)(statistic_of_color2.GetByIndex(j)));
                            max_i = j;
                        }
                    }
                    statistic_of_color2.RemoveAt(max_i);
                    sorted_statistic_of_color2.Add(max_key, max_num);
                }
            }
            else
            {
                sorted_statistic_of_color2 = statistic_of_color2;
            }

            // The totals count only the kept colors, so pixels of dropped colors and skipped black
            // pixels do not dilute the weights. Example: counts 50, 30, and 20 with color_num 2
            // keep 50 and 30, for a total of 80.
            double total_pix_num1 = 0;
            double total_pix_num2 = 0;

            for (int i = 0; i < sorted_statistic_of_color1.Count; i++)
            {
                total_pix_num1 = total_pix_num1 + (int)(sorted_statistic_of_color1.GetByIndex(i));
            }
            for (int i = 0; i < sorted_statistic_of_color2.Count; i++)
            {
                total_pix_num2 = total_pix_num2 + (int)(sorted_statistic_of_color2.GetByIndex(i));
            }

            #endregion

            Signature signature1 = new Signature();
            Signature signature2 = new Signature();

            AddFeaturesToSignature_ColorOnly(ref signature1, ref sorted_statistic_of_color1, total_pix_num1);
            AddFeaturesToSignature_ColorOnly(ref signature2, ref sorted_statistic_of_color2, total_pix_num2);

            // Rows follow signature1's features and columns follow signature2's, in the order the
            // two Add loops filled them.
            float[,] featureDistMatrix = new float[signature1.featuresAndWeights.Count, signature2.featuresAndWeights.Count];
            GetFeatureDistMatrix_ColorOnly(signature1, signature2, ref featureDistMatrix);

            float dis = 0;
            // An EMD failure, such as an empty signature, scores 100, the maximum distance, and
            // not 0, which would read as "identical".
            try
            {
                dis = StartCSharpEMD.GetEMD(signature1, signature2, featureDistMatrix);
            }
            catch 
            {
                return 100;
            }

            // Example: dis 51 gives a ratio of 0.1; amplifier 1 returns 10 and amplifier 2 returns
            // 1. For ratios below 1, an amplifier above 1 shrinks small distances and one below 1
            // enlarges them.
            return (100.0 * Math.Pow((double)(dis / (float)(255 * 2)), amplifier));
        }
        /// <summary>
        /// Same steps as the file overload, but it works on bitmaps the caller supplies and leaves
        /// them undisposed, so the caller keeps ownership. CalculateColorBasedEMDFromURLs relies on
        /// this and disposes them itself.
        /// </summary>
        public static double CalculateColorBasedEMD_ColorBased(Bitmap bit_map1, Bitmap bit_map2, int color_num, double amplifier, int argb_scale_factor)
        {
            int H1 = bit_map1.Height;
            int W1 = bit_map1.Width;
            int H2 = bit_map2.Height;
            int W2 = bit_map2.Width;
            SortedList statistic_of_color1 = new SortedList();
            SortedList statistic_of_color2 = new SortedList();
            for (int i = 0; i < W1; i++)
            {
                for (int j = 0; j < H1; j++)
                {
                    Color temp_color = bit_map1.GetPixel(i, j);
                    int temp_key = temp_color.ToArgb();
                    temp_key = GetGrossARGB(temp_key, argb_scale_factor);

                    // As in the file overload, the skip test comes after the key is computed, so
                    // rounding never changes which pixels are dropped.
                    if (bit_map1.GetPixel(i, j).R == 0 && bit_map1.GetPixel(i, j).G == 0 && bit_map1.GetPixel(i, j).B == 0) { continue; /* 跳過全黑顏色 */ }

                    if (statistic_of_color1.Contains(temp_key) == false)
                        statistic_of_color1.Add(temp_key, 1);
                    else
                        statistic_of_color1[temp_key] = (int)statistic_of_color1[temp_key] + 1;
                }
            }
            for (int i = 0; i < W2; i++)
            {
                for (int j = 0; j < H2; j++)
                {
                    Color temp_color = bit_map2.GetPixel(i, j);
                    int temp_key = temp_color.ToArgb();
                    temp_key = GetGrossARGB(temp_key, argb_scale_factor);

                    if (bit_map2.GetPixel(i, j).R == 0 && bit_map2.GetPixel(i, j).G == 0 && bit_map2.GetPixel(i, j).B == 0) { continue; /* 跳過全黑顏色 */ }

                    if (statistic_of_color2.Contains(temp_key) == false)
                        statistic_of_color2.Add(temp_key, 1);
                    else
                        statistic_of_color2[temp_key] = (int)statistic_of_color2[temp_key] + 1;
                }
            }

            //分類與排序不同顏色
            #region 分類與排序不同顏色
            SortedList sorted_statistic_of_color1;
            SortedList sorted_statistic_of_color2;

            sorted_statistic_of_color1 = new SortedList();
            sorted_statistic_of_color2 = new SortedList();
            // With color_num 0 this branch runs no passes and leaves the sorted list empty
            // whenever any color was counted.
            if (statistic_of_color1.Count > color_num)
            {
                for (int i = 0; i < color_num; i++)
                {
                    int max_num = 0;
                    int max_key = 0;
                    int max_i = 0;
                    for (int j = 0; j < statistic_of_color1.Count; j++)
                    {
                        if (((int)(statistic_of_color1.GetByIndex(j))) > max_num)
                        {
                            max_key = ((int)(statistic_of_color1.GetKey(j)));
                            max_num = ((int)(statistic_of_color1.GetByIndex(j)));
                            max_i = j;
                        }
                    }
                    statistic_of_color1.RemoveAt(max_i);
                    sorted_statistic_of_color1.Add(max_key, max_num);
                }
            }
            else
            {
                // Here the unsorted histogram itself becomes the result, and nothing reads it as a
                // separate list afterwards.
                sorted_statistic_of_color1 = statistic_of_color1;
            }
            if (statistic_of_color2.Count > color_num)
            {
                for (int i = 0; i < color_num; i++)
                {
                    int max_num = 0;
                    int max_key = 0;
                    int max_i = 0;
                    for (int j = 0; j < statistic_of_color2.Count; j++)
                    {
                        if (((int)(statistic_of_color2.GetByIndex(j))) > max_num)
                        {
                            max_key = ((int)(statistic_of_color2.GetKey(j)));
                            max_num = ((int)(statistic_of_color2.GetByIndex(j)));
                            max_i = j;
                        }
                    }
                    statistic_of_color2.RemoveAt(max_i);
                    sorted_statistic_of_color2.Add(max_key, max_num);
                }
            }
            else
            {
                sorted_statistic_of_color2 = statistic_of_color2;
            }

            double total_pix_num1 = 0;
            double total_pix_num2 = 0;

            for (int i = 0; i < sorted_statistic_of_color1.Count; i++)
            {
                total_pix_num1 = total_pix_num1 + (int)(sorted_statistic_of_color1.GetByIndex(i));
            }
            for (int i = 0; i < sorted_statistic_of_color2.Count; i++)
            {
                total_pix_num2 = total_pix_num2 + (int)(sorted_statistic_of_color2.GetByIndex(i));
            }

            #endregion

            Signature signature1 = new Signature();
            Signature signature2 = new Signature();

            AddFeaturesToSignature_ColorOnly(ref signature1, ref sorted_statistic_of_color1, total_pix_num1);
            AddFeaturesToSignature_ColorOnly(ref signature2, ref sorted_statistic_of_color2, total_pix_num2);

            float[,] featureDistMatrix = new float[signature1.featuresAndWeights.Count, signature2.featuresAndWeights.Count];
            GetFeatureDistMatrix_ColorOnly(signature1, signature2, ref featureDistMatrix);

            float dis = 0;
            try
            {
                dis = StartCSharpEMD.GetEMD(signature1, signature2, featureDistMatrix);
            }
            catch
            {
                return 100;
            }

            // The 510 divisor matches the largest value GetFeatureDistMatrix_ColorOnly can put in
            // a cell, so with a non-negative amplifier the score stays between 0 and 100.
            return (100.0 * Math.Pow((double)(dis / (float)(255 * 2)), amplifier));
        }

        /// <summary>
        /// Works like the color-only file overload, except that each key also carries the summed x
        /// and y of its pixels. Two images with the same colors in different places therefore score
        /// further apart. weight_of_color and weight_of_cordinate scale both the two parts of each
        /// ground distance and the normaliser.
        /// </summary>
        public static double CalculateColorBasedEMD_ColorAndCordinateBased(string file_name1, string file_name2, int color_num, double amplifier, int argb_scale_factor, double weight_of_color, double weight_of_cordinate)
        {
            Bitmap bit_map1 = new Bitmap(file_name1);
            int H1 = bit_map1.Height;
            int W1 = bit_map1.Width;
            Bitmap bit_map2 = new Bitmap(file_name2);
            int H2 = bit_map2.Height;
            int W2 = bit_map2.Width;
            SortedList statistic_of_color1 = new SortedList();
            SortedList statistic_of_color2 = new SortedList();
            for (int i = 0; i < W1; i++)
            {
                for (int j = 0; j < H1; j++)
                {
                    Color temp_color = bit_map1.GetPixel(i, j);
                    int temp_key = temp_color.ToArgb();
                    temp_key = GetGrossARGB(temp_key, argb_scale_factor);

                    if (bit_map1.GetPixel(i, j).R == 0 && bit_map1.GetPixel(i, j).G == 0 && bit_map1.GetPixel(i, j).B == 0) { continue; /* 跳過全黑顏色 */ }

                    if (statistic_of_color1.Contains(temp_key) == false)
                    {
                        // The first pixel of a key seeds the sums with its own x and y and a count
                        // of 1. Increase then adds each later pixel, so Center_X and Center_Y give
                        // the mean position.
                        CordinateAndCount cordinateAndCount = new CordinateAndCount(i, j);
                        statistic_of_color1.Add(temp_key, cordinateAndCount);
                    }
                    else
                        ((CordinateAndCount)(statistic_of_color1[temp_key])).Increase(i, j, 1);
                }
            }
            for (int i = 0; i < W2; i++)
            {
                for (int j = 0; j < H2; j++)
                {
                    Color temp_color = bit_map2.GetPixel(i, j);
                    int temp_key = temp_color.ToArgb();
                    temp_key = GetGrossARGB(temp_key, argb_scale_factor);

                    if (bit_map2.GetPixel(i, j).R == 0 && bit_map2.GetPixel(i, j).G == 0 && bit_map2.GetPixel(i, j).B == 0) { continue; /* 跳過全黑顏色 */ }

                    if (statistic_of_color2.Contains(temp_key) == false)
                    {
                        CordinateAndCount cordinateAndCount = new CordinateAndCount(i, j);
                        statistic_of_color2.Add(temp_key, cordinateAndCount);
                    }
                    else
                        ((CordinateAndCount)(statistic_of_color2[temp_key])).Increase(i, j, 1);
                        
                }
            }
            // The file overload loaded both images itself, so it releases them once counted.
            bit_map1.Dispose();
            bit_map2.Dispose();

            //分類與排序不同顏色
            #region 分類與排序不同顏色
            SortedList sorted_statistic_of_color1;
            SortedList sorted_statistic_of_color2;

            sorted_statistic_of_color1 = new SortedList();
            sorted_statistic_of_color2 = new SortedList();
            if (statistic_of_color1.Count > color_num)
            {
                for (int i = 0; i < color_num; i++)
                {
                    // A fresh placeholder with its count forced to 0 plays the role of max_num:
                    // any stored entry, whose count is at least 1, beats it.
                    CordinateAndCount max_count = new CordinateAndCount(0, 0);
                    max_count.count = 0;
                    int max_key = 0;
                    int max_i = 0;
                    for (int j = 0; j < statistic_of_color1.Count; j++)
                    {
                        if (((CordinateAndCount)(statistic_of_color1.GetByIndex(j))).count > max_count.count)
                        {
                            max_key = ((int)(statistic_of_color1.GetKey(j)));
                            max_count = ((CordinateAndCount)(statistic_of_color1.GetByIndex(j)));
                            max_i = j;
                        }
                    }
                    // The CordinateAndCount object itself moves to the sorted list. Adding it
                    // before RemoveAt is fine, because max_count still holds the reference.
                    sorted_statistic_of_color1.Add(max_key, max_count);
                    statistic_of_color1.RemoveAt(max_i);
                }
            }
            else
            {
                sorted_statistic_of_color1 = statistic_of_color1;
            }
            if (statistic_of_color2.Count > color_num)
            {
                for (int i = 0; i < color_num; i++)
                {
                    CordinateAndCount max_count = new CordinateAndCount(0, 0);
                    max_count.count = 0;
                    int max_key = 0;
                    int max_i = 0;
                    for (int j = 0; j < statistic_of_color2.Count; j++)
                    {
                        if (((CordinateAndCount)(statistic_of_color2.GetByIndex(j))).count > max_count.count)
                        {
                            max_key = ((int)(statistic_of_color2.GetKey(j)));
                            max_count = ((CordinateAndCount)(statistic_of_color2.GetByIndex(j)));
                            max_i = j;
                        }
                    }
                    sorted_statistic_of_color2.Add(max_key, max_count);
                    statistic_of_color2.RemoveAt(max_i);
                }
            }
            else
            {
                sorted_statistic_of_color2 = statistic_of_color2;
            }

            // Sums the counts of the kept entries only, as the color-only path does.
            double total_pix_num1 = 0;
            double total_pix_num2 = 0;

            for (int i = 0; i < sorted_statistic_of_color1.Count; i++)
            {
                total_pix_num1 = total_pix_num1 + ((CordinateAndCount)(sorted_statistic_of_color1.GetByIndex(i))).count;
            }
            for (int i = 0; i < sorted_statistic_of_color2.Count; i++)
            {
                total_pix_num2 = total_pix_num2 + ((CordinateAndCount)(sorted_statistic_of_color2.GetByIndex(i))).count;
            }

            #endregion

            Signature signature1 = new Signature();
            Signature signature2 = new Signature();

            AddFeaturesToSignature_ColorAndCordinate(ref signature1, ref sorted_statistic_of_color1, total_pix_num1);
            AddFeaturesToSignature_ColorAndCordinate(ref signature2, ref sorted_statistic_of_color2, total_pix_num2);

            float[,] featureDistMatrix = new float[signature1.featuresAndWeights.Count, signature2.featuresAndWeights.Count];
            // With weight_of_cordinate 0, each cell reduces to the weighted color distance, and
            // the normaliser reduces to 510 * weight_of_color.
            GetFeatureDistMatrix_ColorAndCordinate(signature1, signature2, ref featureDistMatrix, weight_of_color, weight_of_cordinate);

            float dis = 0;
            try
            {
                dis = StartCSharpEMD.GetEMD(signature1, signature2, featureDistMatrix);
            }
            catch 
            {
                return 100;
            }

            // The normaliser is the largest possible ground distance: 510*weight_of_color plus the
            // diagonal of the larger width and height of the two images times weight_of_cordinate.
            // Example: for 300x400 the diagonal is 500, and with weights 1 and 1 it is 1010.
            return (100.0 * Math.Pow((((double)dis) / (((double)(255 * 2) * weight_of_color) + (Math.Sqrt(Math.Pow((double)Math.Max(H1, H2), 2) + Math.Pow((double)Math.Max(W1, W2), 2)) * weight_of_cordinate))), amplifier));
        }
        /// <summary>
        /// Bitmap form of the coordinate-aware score; the caller keeps ownership of both bitmaps.
        /// The heights and widths are read up front because the normaliser needs the larger of
        /// each.
        /// </summary>
        public static double CalculateColorBasedEMD_ColorAndCordinateBased(Bitmap bit_map1, Bitmap bit_map2, int color_num, double amplifier, int argb_scale_factor, double weight_of_color, double weight_of_cordinate)
        {
            int H1 = bit_map1.Height;
            int W1 = bit_map1.Width;
            int H2 = bit_map2.Height;
            int W2 = bit_map2.Width;
            SortedList statistic_of_color1 = new SortedList();
            SortedList statistic_of_color2 = new SortedList();
            for (int i = 0; i < W1; i++)
            {
                for (int j = 0; j < H1; j++)
                {
                    Color temp_color = bit_map1.GetPixel(i, j);
                    int temp_key = temp_color.ToArgb();
                    temp_key = GetGrossARGB(temp_key, argb_scale_factor);
                    
                    // A position skipped here adds nothing to any centroid, so a color's center is
                    // the mean of its non-black pixels only.
                    if (bit_map1.GetPixel(i, j).R == 0 && bit_map1.GetPixel(i, j).G == 0 && bit_map1.GetPixel(i, j).B == 0) { continue; /* 跳過全黑顏色 */ }

                    if (statistic_of_color1.Contains(temp_key) == false)
                    {
                        CordinateAndCount cordinateAndCount = new CordinateAndCount(i, j);
                        statistic_of_color1.Add(temp_key, cordinateAndCount);
                    }
                    else
                        ((CordinateAndCount)(statistic_of_color1[temp_key])).Increase(i, j, 1);
                }
            }
            for (int i = 0; i < W2; i++)
            {
                for (int j = 0; j < H2; j++)
                {
                    Color temp_color = bit_map2.GetPixel(i, j);
                    int temp_key = temp_color.ToArgb();
                    temp_key = GetGrossARGB(temp_key, argb_scale_factor);

                    if (bit_map2.GetPixel(i, j).R == 0 && bit_map2.GetPixel(i, j).G == 0 && bit_map2.GetPixel(i, j).B == 0) { continue; /* 跳過全黑顏色 */ }

                    if (statistic_of_color2.Contains(temp_key) == false)
                    {
                        CordinateAndCount cordinateAndCount = new CordinateAndCount(i, j);
                        statistic_of_color2.Add(temp_key, cordinateAndCount);
                    }
                    else
                        ((CordinateAndCount)(statistic_of_color2[temp_key])).Increase(i, j, 1);

                }
            }

            //分類與排序不同顏色
            #region 分類與排序不同顏色
            SortedList sorted_statistic_of_color1;
            SortedList sorted_statistic_of_color2;

            sorted_statistic_of_color1 = new SortedList();
            sorted_statistic_of_color2 = new SortedList();
            // Ties between equal counts go to the lowest ARGB key, as in the color-only selection.
            if (statistic_of_color1.Count > color_num)
            {
                for (int i = 0; i < color_num; i++)
                {
                    CordinateAndCount max_count = new CordinateAndCount(0, 0);
                    max_count.count = 0;
                    int max_key = 0;
                    int max_i = 0;
                    for (int j = 0; j < statistic_of_color1.Count; j++)
                    {
                        if (((CordinateAndCount)(statistic_of_color1.GetByIndex(j))).count > max_count.count)
                        {
                            max_key = ((int)(statistic_of_color1.GetKey(j)));
                            max_count = ((CordinateAndCount)(statistic_of_color1.GetByIndex(j)));
                            max_i = j;
                        }
                    }
                    sorted_statistic_of_color1.Add(max_key, max_count);
                    statistic_of_color1.RemoveAt(max_i);
                }
            }
            else
            {
                sorted_statistic_of_color1 = statistic_of_color1;
            }
            if (statistic_of_color2.Count > color_num)
            {
                for (int i = 0; i < color_num; i++)
                {
                    CordinateAndCount max_count = new CordinateAndCount(0, 0);
                    max_count.count = 0;
                    int max_key = 0;
                    int max_i = 0;
                    for (int j = 0; j < statistic_of_color2.Count; j++)
                    {
                        if (((CordinateAndCount)(statistic_of_color2.GetByIndex(j))).count > max_count.count)
                        {
                            max_key = ((int)(statistic_of_color2.GetKey(j)));
                            max_count = ((CordinateAndCount)(statistic_of_color2.GetByIndex(j)));
                            max_i = j;
                        }
                    }
                    sorted_statistic_of_color2.Add(max_key, max_count);
                    statistic_of_color2.RemoveAt(max_i);
                }
            }
            else
            {
                sorted_statistic_of_color2 = statistic_of_color2;
            }

            double total_pix_num1 = 0;
            double total_pix_num2 = 0;

            for (int i = 0; i < sorted_statistic_of_color1.Count; i++)
            {
                total_pix_num1 = total_pix_num1 + ((CordinateAndCount)(sorted_statistic_of_color1.GetByIndex(i))).count;
            }
            for (int i = 0; i < sorted_statistic_of_color2.Count; i++)
            {
                total_pix_num2 = total_pix_num2 + ((CordinateAndCount)(sorted_statistic_of_color2.GetByIndex(i))).count;
            }

            #endregion

            Signature signature1 = new Signature();
            Signature signature2 = new Signature();

            // Each feature string carries key, Center_X and Center_Y, in the layout the coordinate
            // matrix reads back by position.
            AddFeaturesToSignature_ColorAndCordinate(ref signature1, ref sorted_statistic_of_color1, total_pix_num1);
            AddFeaturesToSignature_ColorAndCordinate(ref signature2, ref sorted_statistic_of_color2, total_pix_num2);

            float[,] featureDistMatrix = new float[signature1.featuresAndWeights.Count, signature2.featuresAndWeights.Count];
            GetFeatureDistMatrix_ColorAndCordinate(signature1, signature2, ref featureDistMatrix, weight_of_color, weight_of_cordinate);

            float dis = 0;
            try
            {
                dis = StartCSharpEMD.GetEMD(signature1, signature2, featureDistMatrix);
            }
            catch 
            {
                return 100;
            }

            // Uses the same normaliser as the file overload. Example: with amplifier 0.5, a ratio
            // of 0.25 returns 100 * 0.5 = 50.
            return (100.0 * Math.Pow((((double)dis) / (((double)(255 * 2) * weight_of_color) + (Math.Sqrt(Math.Pow((double)Math.Max(H1, H2), 2) + Math.Pow((double)Math.Max(W1, W2), 2)) * weight_of_cordinate))), amplifier));
        }

        /// <summary>
        /// Public dispatcher for files: cordinate_is_used picks the coordinate-aware overload, and
        /// the two weights are ignored otherwise.
        /// </summary>
        public static double CalculateColorBasedEMD(string file_name1, string file_name2, int color_num, double amplifier, bool cordinate_is_used, int argb_scale_factor, double weight_of_color, double weight_of_cordinate)
        {
            if (cordinate_is_used == false) 
            { return CalculateColorBasedEMD_ColorBased(file_name1, file_name2, color_num, amplifier, argb_scale_factor); }
            else
            { return CalculateColorBasedEMD_ColorAndCordinateBased(file_name1, file_name2, color_num, amplifier, argb_scale_factor, weight_of_color, weight_of_cordinate); }
        }
        /// <summary>
        /// Private bitmap dispatcher, called in this class from CalculateColorBasedEMDFromURLs.
        /// </summary>
        private static double CalculateColorBasedEMD(Bitmap bit_map1, Bitmap bit_map2, int color_num, double amplifier, bool cordinate_is_used, int argb_scale_factor, double weight_of_color, double weight_of_cordinate)
        {
            if (cordinate_is_used == false)
            { return CalculateColorBasedEMD_ColorBased(bit_map1, bit_map2, color_num, amplifier, argb_scale_factor); }
            else
            { return CalculateColorBasedEMD_ColorAndCordinateBased(bit_map1, bit_map2, color_num, amplifier, argb_scale_factor, weight_of_color, weight_of_cordinate); }
        }
        /// <summary>
        /// Gets each URL's image from IMGCache when a file younger than outdate_hours exists, and
        /// otherwise renders the page to the cache path; it then scores the pair. A null bitmap
        /// from either source, or any exception, yields 100. Every bitmap obtained is disposed on
        /// both the normal path and the failure path.
        /// </summary>
        public static double CalculateColorBasedEMDFromURLs(string url_string1, string url_string2, int color_num, double amplifier, bool cordinate_is_used, int argb_scale_factor, double weight_of_color, double weight_of_cordinate, int timeout, string crawler_path, string log_dir, double outdate_hours)
        {
            Bitmap bit_map1 = null;
            Bitmap bit_map2 = null;
            try
            {
                bit_map1 = null;
                // IsInIMGCache deletes an expired file and returns false, so an old entry falls
                // through to rendering.
                if (IMGCache.IsInIMGCache(url_string1, log_dir, outdate_hours) == true)
                {
                    bit_map1 = IMGCache.GetIMGFromCache(url_string1, log_dir);
                }
                else
                {
                    // The path is the URL's hash code plus .jpg under log_dir's IMGCache folder,
                    // and GetFilePathAndName also creates that folder if it is missing.
                    string img_dir1 = IMGCache.GetFilePathAndName(url_string1, log_dir);
                    // On a cache miss the page is rendered, waiting at most timeout ms.
                    bit_map1 = new CSHTMLToIMG.CSHTMLToIMG().ConvertHTMLToIMG(url_string1, img_dir1, timeout, crawler_path);
                }

                bit_map2 = null;
                if (IMGCache.IsInIMGCache(url_string2, log_dir, outdate_hours) == true)
                {
                    bit_map2 = IMGCache.GetIMGFromCache(url_string2, log_dir);
                }
                else
                {
                    string img_dir2 = IMGCache.GetFilePathAndName(url_string2, log_dir);
                    bit_map2 = new CSHTMLToIMG.CSHTMLToIMG().ConvertHTMLToIMG(url_string2, img_dir2, timeout, crawler_path);
                }

                double temp = 0;
                // A failed cache read or render can leave a bitmap null; that pair gets the
                // maximum score without computing anything.
                if (bit_map1 != null && bit_map2 != null)
                {
                    temp = CalculateColorBasedEMD(bit_map1, bit_map2, color_num, amplifier, cordinate_is_used, argb_scale_factor, weight_of_color, weight_of_cordinate);
                }
                else
                {
                    temp = 100;
                }
                // The bitmaps were created here and the bitmap overloads leave them open, so they
                // are disposed here after scoring.
                if (bit_map1 != null)
                { bit_map1.Dispose(); }
                if (bit_map2 != null)
                { bit_map2.Dispose(); }
                return temp;
            }
            catch
            {
                // Each bitmap is checked for null because the exception may come before the second
                // one, or either one, is assigned.
                if (bit_map1 != null)
                { bit_map1.Dispose(); }
                if (bit_map2 != null)
                { bit_map2.Dispose(); }
                return 100;
            }
        }
    }
}
