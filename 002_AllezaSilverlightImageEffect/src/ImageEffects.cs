/*
 * Applies pixel effects to a Silverlight WriteableBitmap: a source image plus a rectangular
 * selection placed at (X1, Y1) inside it. Most effects read the selection bitmap given to
 * SetChoose through the edge-clamped GetPixel and write results into the source through SetPixel,
 * which adds the (X1, Y1) offset. Blur and Twirl first copy the source into tempBitmap and read
 * that snapshot back through GetPixel2, while FocalBW reads and writes the whole source directly.
 * Pixels are ints packed as alpha, red, green, blue bytes from high to low; each effect unpacks
 * them by masking and shifting, changes the channels, clamps or limits them to 0..255 and repacks
 * them. The calling order is: constructor, SetChoose, one or more effects, then GetSource to get
 * the redrawn result.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;

namespace Alleza.Silverlight.ImageEffect
{
    /// <summary>
    /// Effects that read through GetPixel take their input from chooseBitmap, which SetPixel never
    /// writes, so running two such effects in a row does not stack them unless chooseBitmap and
    /// sourceBitmap are the same object.
    /// </summary>
    public class ImageEffects
    {
        /// <summary>
        /// Top-left position of the selection inside the source; SetPixel and GetPixel2 add it to
        /// selection coordinates to reach source pixels.
        /// </summary>
        private int X1;
        private int Y1;
        /// <summary>
        /// Selection size; it bounds the effect loops and is the clamp range for GetPixel and
        /// GetPixel2.
        /// </summary>
        private int nwidth;//width
        private int nheight;//height
        /// <summary>
        /// Input of most effects; its Pixels are indexed with stride nwidth, which matches because
        /// SetChoose takes nwidth from this same bitmap.
        /// </summary>
        private WriteableBitmap chooseBitmap;
        /// <summary>
        /// Output of every SetPixel call; indexed with stride width.
        /// </summary>
        private WriteableBitmap sourceBitmap;
        /// <summary>
        /// Snapshot made by CopyPixel at the start of Blur and Twirl; it stays null until one of
        /// them runs, so GetPixel2 needs one of them to have run first.
        /// </summary>
        private WriteableBitmap tempBitmap;
        /// <summary>
        /// Source size, kept in step with sourceBitmap by the constructor and SetSource.
        /// </summary>
        private int width;
        private int height;

        /// <summary>
        /// The position of each name equals Emboss's Direction argument, from 0 North to 7
        /// North-West; each call builds a new array.
        /// </summary>
        public static string[] GetEmboss()
        {
            string[] p = { "North", "North-East", "East", "South-East", "South", "South-West", "West", "North-West" };
            return p;
        }
        /// <summary>
        /// Index 0 matches Mosaic's nType 0, which samples the tile centre; index 1 matches any
        /// other nType, which uses a weighted average.
        /// </summary>
        public static string[] GetMosaic()
        {
            string[] p = { "normal", "soft" };
            return p;
        }
        /// <summary>
        /// Index 0 matches Noise's nType 0, which adds one offset to all channels; index 1 adds
        /// separate offsets to each channel.
        /// </summary>
        public static string[] GetNoise()
        {
            string[] p = { "grayscale noise", "color noise" };
            return p;
        }
        /// <summary>
        /// Only the source is set here; the selection fields stay zero or null until SetChoose, and
        /// the effects read them, so SetChoose has to be called before any effect.
        /// </summary>
        public ImageEffects(WriteableBitmap bitmapsource)
        {
            sourceBitmap = bitmapsource;
            width = bitmapsource.PixelWidth;
            height = bitmapsource.PixelHeight;

        }
        //为属性赋值
        public void SetChoose(WriteableBitmap bitmapChoose, int x, int y)
        {

            // The selection placed at (x, y) is expected to lie inside the source, because
            // SetPixel adds the offset and indexes sourceBitmap.Pixels without any bounds check.
            chooseBitmap = bitmapChoose;
            nwidth = bitmapChoose.PixelWidth;
            nheight = bitmapChoose.PixelHeight;
            X1 = x;
            Y1 = y;
        }
        public WriteableBitmap GetSource()
        {
            // Invalidate makes Silverlight redraw the bitmap after the direct Pixels writes; the
            // instance returned is the same one the effects edited.
            sourceBitmap.Invalidate();
            return sourceBitmap;
        }
        public void SetSource(WriteableBitmap bitmap)
        {
            // Replaces only the output target and its size; X1 and Y1 still apply, so the current
            // selection must also fit inside the new bitmap.
            sourceBitmap = bitmap;
            width = bitmap.PixelWidth;
            height = bitmap.PixelHeight;
        }
        //Get a pixel of chooseBitmap
        private int GetPixel(int i, int j)
        {
            // Out-of-range coordinates are clamped to the nearest edge, so windows that reach past
            // the selection repeat its border: with nwidth 10, i = -2 reads column 0 and i = 12
            // reads column 9.
            int x;
            if (i >= 0 && i < nwidth) x = i;
            else
                if (i >= nwidth) x = nwidth - 1;//取最右像素点
                else x = 0;//取最左像素点
            int y;
            if (j >= 0 && j < nheight) y = j;
            else if (j >= nheight) y = nheight - 1;
            else y = 0;
            int point = chooseBitmap.Pixels[y * nwidth + x];
            return point;
        }
        public int GetPixel1(int i, int j)
        {
            // Uses the same edge clamping as GetPixel, but against the full source size, and reads
            // sourceBitmap with stride width.
            int x;
            if (i >= 0 && i < width) x = i;
            else
                if (i >= width) x = width - 1;//取最右像素点
                else x = 0;//取最左像素点
            int y;
            if (j >= 0 && j < height) y = j;
            else
                if (j >= height) y = height - 1;
                else y = 0;
            int point = sourceBitmap.Pixels[y * width + x];
            return point;
        }
        public int GetPixel2(int i, int j)
        {
            // Clamps against the selection size, then shifts by (X1, Y1) and reads tempBitmap with
            // the source stride, so it sees the snapshot of the source area under the selection;
            // with X1 5 and Y1 3, selection pixel (0,0) reads index 3*width+5.
            int x;
            if (i >= 0 && i < nwidth) x = i;
            else
                if (i >= nwidth) x = nwidth - 1;//取最右像素点
                else x = 0;//取最左像素点
            int y;
            if (j >= 0 && j < nheight) y = j;
            else if (j >= nheight) y = nheight - 1;
            else y = 0;
            int point = tempBitmap.Pixels[(y + Y1) * width + (x + X1)];
            return point;
        }
        //set a pixel of sourceBitmap
        private void SetPixel(int i, int j, int color)
        {
            // Takes selection coordinates and does not clamp them, so callers keep i in [0,nwidth)
            // and j in [0,nheight); FocalBW subtracts X1 and Y1 first so it can address any source
            // pixel.
            sourceBitmap.Pixels[(j + Y1) * width + i + X1] = color;
        }
        //copy the bitmapsource to the bitmapto
        private void CopyPixel(WriteableBitmap bitsource, ref WriteableBitmap bitto)
        {
            // Allocates a new bitmap of the same size and copies every pixel into it; the ref
            // parameter replaces the caller's field, so later SetPixel writes to the source do not
            // reach the copy.
            int tempheight = bitsource.PixelHeight;
            int tempwidth = bitsource.PixelWidth;
            bitto = new WriteableBitmap(tempwidth, tempheight);
            for (int j = 0; j < tempheight; j++)
            {
                for (int i = 0; i < tempwidth; ++i)
                {
                    bitto.Pixels[j * tempwidth + i] = bitsource.Pixels[j * tempwidth + i];
                }
            }
        }
        //get one pixel's three color using given matrix and center(x,y)
        private int GetColor(int x, int y, int[] Matrix, int nSize)
        {
            // Computes a weighted average over an nSize by nSize window: each nonzero weight
            // multiplies the clamped pixel's channels, and the weights add up in v. With Sharpen's
            // kernel v is -4: a flat area of 100 gives (400-800)/-4 = 100 and stays the same; a
            // centre of 200 with corners of 100 gives 300, clamped to 255; a centre of 100 with
            // corners of 200 gives 0.
            int b, g, r;//get the results of Color Channel 
            int v = 0;
            int half, pixel;
            b = g = r = 0;//initialize the variables;
            // half becomes the kernel half-width: nSize 3 gives 1, nSize 5 gives 2, so the
            // window is centred on (x, y).
            half = nSize - 1;
            half = half / 2;
            int matrix;
            int color = 0;
            for (int j = 0; j < nSize; j++)
            {
                for (int i = 0; i < nSize; i++)
                {
                    // Matrix rows are indexed by j, but j offsets the x coordinate, so the kernel
                    // is applied transposed; the kernels passed by Sharpen, SharpenEdge and Mosaic
                    // are symmetric, so the result is the same.
                    matrix = Matrix[j * nSize + i];
                    // A zero weight skips the whole sample, so it adds nothing to v and does not
                    // set the alpha.
                    if (matrix == 0) continue;//这一地点的行列式的值不为0才记录其颜色
                    v += matrix;//增加值
                    pixel = GetPixel(x - half + j, y - half + i);//获取对应范围内的像素颜色
                    int blue = pixel & 0xFF;//Blue Channel 
                    pixel >>= 8;
                    int green = pixel & 0xFF;//Green 
                    pixel >>= 8;
                    int red = pixel & 0xFF;//Red
                    pixel >>= 8;
                    // The >> on an int keeps the sign, so an alpha of 0xFF becomes -1 here; color
                    // << 24 in the return keeps only the low byte and gives back 0xFF. The alpha
                    // comes from the last nonzero-weight sample.
                    color = pixel;//Alpha Channel
                    /*计算颜色值*/
                    r += matrix * red;
                    g += matrix * green;
                    b += matrix * blue;
                }
            }
            /*以目标颜色除以和值*/
            if (v != 0)
            {
                // The sums are divided only when the weights add up to a nonzero value; C# integer
                // division truncates toward zero, also for Sharpen's negative sum.
                b /= v;
                g /= v;
                r /= v;
            }
            //Red Channel 控制在标定范围内
            if (r < 0) r = 0;
            if (r > 255) r = 255;
            //Green
            if (g < 0) g = 0;
            if (g > 255) g = 255;
            //Blue
            if (b < 0) b = 0;
            if (b > 255) b = 255;
            return b | g << 8 | r << 16 | color << 24;//最后的颜色数值
        }
        private int GetDelta(int x, int y, int nSize)
        {
            // Scans the (2*nSize+1) squared window around (x, y) with edge clamping and returns
            // the smallest of the three channel ranges. For example, reds 10..50, greens 20..25
            // and blues 0..100 give ranges 40, 5 and 100, so the result is 5; a window of one
            // colour gives 0.
            int i, j;
            int deltaR;//记录获取颜色
            int rmin = 0xFF, rmax = 0x00;
            int gmin = 0xFF, gmax = 0x00;
            int bmin = 0xFF, bmax = 0x00;
            i = x - nSize;
            while (i <= x + nSize)
            {
                j = y - nSize;
                while (j <= y + nSize)
                {
                    int b, g, r;//获取对应点的颜色值
                    int color = GetPixel(i, j);
                    b = color & 0xFF;
                    color >>= 8;
                    g = color & 0xFF;
                    color >>= 8;
                    r = color & 0xFF;
                    color >>= 8;
                    if (r < rmin) rmin = r;
                    if (r > rmax) rmax = r;
                    if (g < gmin) gmin = g;
                    if (g > gmax) gmax = g;
                    if (b < bmin) bmin = b;
                    if (b > bmax) bmax = b;
                    ++j;
                }
                ++i;
            }
            // Because the minimum of the three ranges is taken, a high result means every channel
            // varies across the window.
            deltaR = Math.Min(rmax - rmin, gmax - gmin);
            deltaR = Math.Min(bmax - bmin, deltaR);
            return deltaR;
        }
        // 升序排序 - ascending sort
        void BubbleSort(ref int[] p, int nSize)
        {
            // Sorts the first nSize entries in ascending order; after each swap the pass stops and
            // starts again at index 0, and the loop ends only after a full pass with no swap.
            // Entries past nSize are not touched.
            bool bOk;
            do
            {
                bOk = true;
                for (int i = 0; i < nSize - 1; ++i)
                {
                    if (p[i] > p[i + 1])
                    {
                        int temp = p[i];
                        p[i] = p[i + 1];
                        p[i + 1] = temp;
                        bOk = false;
                        break;
                    }
                }
            }
            while (!bOk);
        }
        //相当于memcpy
        void memcpy(int[] rt, ref int[] r, int size)
        {
            // Copies min(size, r.Length) entries; Median passes a size of 4*nSize, so the r.Length
            // bound is what limits the copy to the nSize window entries.
            for (int i = 0; i < size && i < r.Length; i++)
            {
                r[i] = rt[i];
            }
        }
        //reduce a noise on bitmap
        public void AntiNoise(int nVal)
        {
            // An nVal of zero or less leaves the image unchanged. For each selection pixel, each
            // channel is averaged over its window, and the absolute deviations from that average
            // are summed. A channel is replaced by the average when the centre's deviation is
            // large compared with the window's mean deviation; otherwise the centre's own value is
            // kept.
            if (nVal <= 0) return;
            int p, r, g, b;
            // v is the number of pixels in the window, 9 for nVal 1; it divides the sums into
            // means and sets the threshold 1.5 / v.
            double v = (2 * nVal + 1) * (2 * nVal + 1);//window size
            double r_aver = 0;
            double g_aver = 0;
            double b_aver = 0;
            // These arrays hold each window point's absolute deviation; only their sums are read
            // afterwards.
            int[] r_val = new int[(2 * nVal + 1) * (2 * nVal + 1)];//木模板
            int[] g_val = new int[(2 * nVal + 1) * (2 * nVal + 1)];
            int[] b_val = new int[(2 * nVal + 1) * (2 * nVal + 1)];
            int n, rsum, gsum, bsum;
            rsum = gsum = bsum = 0;
            int j, i;
            for (int x = 0; x < nwidth; ++x)
            {
                for (int y = 0; y < nheight; ++y)
                {
                    r_aver = g_aver = b_aver = 0;
                    for (j = 1; j <= 2 * nVal + 1; ++j)
                    {
                        for (i = 1; i <= (2 * nVal) + 1; i++)
                        {
                            p = GetPixel(x - nVal + j - 1, y - nVal + i - 1);
                            b = p & 0xFF;
                            p >>= 8;
                            g = p & 0xFF;
                            p >>= 8;
                            r = p & 0xFF;
                            p >>= 8;
                            r_aver += r;
                            g_aver += g;
                            b_aver += b;//计数
                        }
                    }
                    r_aver /= v;//求平均值
                    g_aver /= v;
                    b_aver /= v;

                    rsum = gsum = bsum = 0;
                    for (j = 1; j <= (2 * nVal + 1); ++j)
                    {/*将像素颜色存入临时木模板*/
                        for (i = 1; i <= 2 * nVal + 1; ++i)
                        {
                            p = GetPixel(x - nVal + j - 1, y - nVal + i - 1);//访问局域内每点，并依次存入对应颜色临时模板
                            n = (j - 1) * (2 * nVal + 1) + i - 1;//顺序访问第n个临时木模板
                            b = p & 0xFF;
                            p >>= 8;
                            g = p & 0xFF;
                            p >>= 8;
                            r = p & 0xFF;
                            p >>= 8;
                            int color = p;//访问完一个点
                            /*求绝对值*/
                            r_val[n] = (int)(r - r_aver);
                            if (r_val[n] < 0) r_val[n] = -r_val[n];
                            g_val[n] = (int)(g - g_aver);
                            if (g_val[n] < 0) g_val[n] = -g_val[n];
                            b_val[n] = (int)(b - b_aver);
                            if (b_val[n] < 0) b_val[n] = -b_val[n];
                            rsum += r_val[n];
                            gsum += g_val[n];
                            bsum += b_val[n];
                        }
                    }
                    p = GetPixel(x, y);//获取目标点

                    int tempb = p & 0xFF;//求绝对值差值
                    p >>= 8;
                    int tempg = p & 0xFF;
                    p >>= 8;
                    int tempr = p & 0xFF;
                    p >>= 8;
                    double rdes = (int)(tempr - r_aver);
                    if (rdes < 0) rdes = -rdes;

                    double gdes = (int)(tempg - g_aver);
                    if (gdes < 0) gdes = -gdes;

                    double bdes = (int)(tempb - b_aver);
                    if (bdes < 0) bdes = -bdes;

                    // Testing rdes / rsum > 1.5 / v is the same as rdes > 1.5 * (rsum / v). With
                    // nVal 1 and rsum 90, the mean deviation is 10, so red is replaced once the
                    // centre is more than 15 from the mean. In a flat window, 0/0 gives NaN, and
                    // NaN > threshold is false, so the pixel is kept.
                    double rbi = rdes / rsum;//比值
                    double gbi = gdes / gsum;
                    double bbi = bdes / bsum;
                    if (rbi > 1.5 / v) r = (int)r_aver; else r = tempr;//第一个转换值的确定
                    if (gbi > 1.5 / v) g = (int)g_aver; else g = tempg;
                    if (bbi > 1.5 / v) b = (int)b_aver; else b = tempb;
                    // The centre pixel's alpha is kept.
                    int a = p;//增加alpha通道
                    p = b | g << 8 | r << 16 | a << 24;
                    SetPixel(x, y, p);
                }
            }
        }
        public void Blur(int nVal)
        {
            if (nVal <= 0) return;
            int p = 0;
            // The blur reads from a snapshot because SetPixel writes over the same source area;
            // this keeps pixels that are already blurred out of later windows.
            CopyPixel(sourceBitmap, ref tempBitmap);
            int r = 0, g = 0, b = 0;
            int i, j;
            // This is the number of pixels in the window, 9 for nVal 1; each sum is divided by it
            // and truncated.
            int nAverage = (2 * nVal + 1) * (2 * nVal + 1);//整个窗口的像素数
            for (int x = 0; x < nwidth; x++)
            {
                for (int y = 0; y < nheight; y++)
                {
                    int color;
                    // Box sum down each column, restarted at y 0 for every x: later rows add the
                    // new bottom row y+nVal and drop the old top row y-nVal-1, with both clamped.
                    // For nVal 1, y 0 sums rows 0,0,1 (row -1 clamps to 0), and y 1 drops row -1
                    // (which is row 0) and adds row 2, giving rows 0,1,2.
                    if (y == 0)
                    {
                        r = g = b = 0;
                        j = -nVal;
                        while (j <= nVal)
                        {
                            i = x - nVal;
                            while (i <= x + nVal)
                            {
                                p = GetPixel2(i, j);
                                int blue = p & 0xFF;
                                p >>= 8;
                                int green = p & 0xFF;
                                p >>= 8;
                                int red = p & 0xFF;
                                p >>= 8;
                                r += red;
                                g += green;
                                b += blue;
                                ++i;
                            }
                            ++j;
                        }
                        // The alpha comes from the last pixel read in the window.
                        color = p;
                        p = b / nAverage | g / nAverage << 8 | r / nAverage << 16 | color << 24;
                    }
                    else
                    {
                        i = x - nVal;
                        while (i <= x + nVal)
                        {
                            p = GetPixel2(i, y + nVal);
                            int nb = p & 0xFF;//获取一段颜色并累加
                            p >>= 8;
                            int ng = p & 0xFF;
                            p >>= 8;
                            int nr = p & 0xFF;
                            p >>= 8;
                            r += nr;
                            g += ng;
                            b += nb;
                            p = GetPixel2(i, y - nVal - 1);//前一截颜色的递减
                            nb = p & 0xFF;
                            p >>= 8;
                            ng = p & 0xFF;
                            p >>= 8;
                            nr = p & 0xFF;
                            p >>= 8;
                            r -= nr;
                            g -= ng;
                            b -= nb;
                            ++i;
                        }
                        /*连续操作类似于一滑动窗口的样子*/
                        color = p;
                        p = b / nAverage | g / nAverage << 8 | r / nAverage << 16 | color << 24;
                    }
                    SetPixel(x, y, p);//设置颜色值
                }
            }
        }
        public void Diffuse(int nVal)
        {
            if (nVal <= 0) return;
            // Next(0, 32767) returns 0..32766, and 32766*(2nVal+1)/32767 stays below 2nVal+1, so
            // after truncation each offset is 0..2nVal; with nVal 2 that is 0..4, which becomes
            // -2..2 after subtracting nVal.
            double ratio = (2 * nVal + 1) / 32767.0;
            int ix, jx, p;
            //  2nVal+1个数
            System.Random random = new System.Random();//伪随机数
            for (int x = 0; x < nwidth; ++x)
            {
                for (int y = 0; y < nheight; ++y)
                {
                    ix = (int)(random.Next(0, 32767) * ratio);
                    jx = (int)(random.Next(0, 32767) * ratio);
                    // Each output pixel copies a random pixel from its window in chooseBitmap,
                    // clamped at the edges, so the scatter never picks up pixels already written.
                    p = GetPixel(x - nVal + ix, y - nVal + jx);//分散像素绘画
                    SetPixel(x, y, p);
                }
            }
        }
        //emboss convertion
        public void Emboss(int nVal, int Direction)
        {
            int p, b, g, r;
            int color;//alpha通道颜色
            int x_nSize;//x方向浮雕偏移量
            int y_nSize;//y方向浮雕偏移量
            // Direction selects the offset of the compared neighbour in GetEmboss order, with y
            // growing downward: 0 is (0,-nVal) north and 6 is (-nVal,0) west; any other value, 7
            // included, gives north-west (-nVal,-nVal).
            if (Direction == 0)
            {
                x_nSize = 0;
                y_nSize = -nVal;
            }
            else if (Direction == 1)
            {
                x_nSize = nVal;
                y_nSize = -nVal;
            }
            else if (Direction == 2)
            {
                x_nSize = nVal;
                y_nSize = 0;
            }
            else if (Direction == 3)
            {
                x_nSize = nVal;
                y_nSize = nVal;
            }
            else if (Direction == 4)
            {
                x_nSize = 0;
                y_nSize = nVal;
            }
            else if (Direction == 5)
            {
                x_nSize = -nVal;
                y_nSize = nVal;
            }
            else if (Direction == 6)
            {
                x_nSize = -nVal;
                y_nSize = 0;
            }
            else
            {
                x_nSize = -nVal;
                y_nSize = -nVal;
            }
            //filter 
            for (int x = 0; x < nwidth; ++x)
            {
                for (int y = 0; y < nheight; ++y)
                {
                    p = GetPixel(x, y);//主象素颜色
                    int q = GetPixel(x + x_nSize, y + y_nSize);//周边象素颜色
                    int p_r, p_g, p_b;//通道值
                    p_b = p & 0xFF;
                    p >>= 8;
                    p_g = p & 0xFF;
                    p >>= 8;
                    p_r = p & 0xFF;
                    p >>= 8;
                    int q_r, q_g, q_b;
                    q_b = q & 0xFF;
                    q >>= 8;
                    q_g = q & 0xFF;
                    q >>= 8;
                    q_r = q & 0xFF;
                    q >>= 8;
                    // Equal pixels give mid-gray 127, and a pixel brighter than its neighbour
                    // gives more; p 200 with q 100 gives 177. The value 255-q+p lies in 0..510, so
                    // halving it always stays in 0..255 without a clamp.
                    r = (255 - q_r + p_r) / 2;//浮雕处理射影方向
                    g = (255 - q_g + p_g) / 2;
                    b = (255 - q_b + p_b) / 2;
                    color = p;
                    p = b | g << 8 | r << 16 | color << 24;
                    SetPixel(x, y, p);
                }
            }
        }
        /// <summary>
        /// Works over the whole source image, not only the selection. Points closer than r1 (half
        /// the selection width) to the selection centre are kept unchanged; farther points are
        /// blended toward gray, and points at r1+r2 or beyond become fully gray.
        /// </summary>
        public void FocalBW()
        {
            // r1 is where the blending starts and r2 is the width of the blend band; the focus is
            // the selection centre in source coordinates.
            int r1 = this.nwidth / 2;
            int r2 = this.nheight / 2;
            int focusX = X1 + this.nwidth / 2;
            int focusY = Y1 + this.nheight / 2;
            double ratio;
            int p, b, g, r, g1;
            // These locals hide the fields so that the loops cover the whole source, not only the
            // selection.
            int nwidth = width;//原图
            int nheight = height;
            int x, y, len;
            // tempw turns the distance past r1 into a 0..1 ratio; when r2 is 0 the blend band is
            // empty.
            double tempw = (r2 == 0) ? 0 : 1.0 / r2;

            for (x = 0; x < nwidth; ++x)
            {
                for (y = 0; y < nheight; ++y)
                {
                    len = (int)Math.Sqrt((focusX - x) * (focusX - x) + (focusY - y) * (focusY - y));//画像上的点到聚焦区的距离

                    if (len < r1)
                        continue;

                    // Each pixel is read once, before its own write, and is never read again, so
                    // the scan order does not change the result.
                    p = sourceBitmap.Pixels[y * width + x];//取颜色分量
                    b = p & 0xFF;
                    p >>= 8;
                    g = p & 0xFF;
                    p >>= 8;
                    r = p & 0xFF;
                    p >>= 8;
                    int color = p;
                    // The gray weights add up to 1.0, so g1 stays within 0..255.
                    g1 = (int)(0.2125 * r + 0.7154 * g + 0.0721 * b);//计算出灰度值
                    if (len >= r1 && len < r1 + r2)
                    {
                        // For example, with r1 50, r2 40 and len 70 the ratio is 0.5, so red 200
                        // with gray 100 becomes 150; at len 89 the ratio is 0.975, nearly gray.
                        ratio = tempw * (len - r1);
                        r = (int)((g1 - r) * ratio + r);
                        g = (int)((g1 - g) * ratio + g);
                        b = (int)((g1 - b) * ratio + b);
                        p = b | g << 8 | r << 16 | color << 24;
                    }
                    else
                    {
                        p = g1 | g1 << 8 | g1 << 16 | color << 24;
                    }
                    // Subtracting X1 and Y1 cancels the offset SetPixel adds, so the write lands
                    // on (x, y) of the source.
                    SetPixel(x - X1, y - Y1, p);
                }
            }
        }
        //convert the picture to monochrome color
        public void Monochrome( int nLevel, int color1, int color2)
        {
            // Compares the integer mean of the three channels with nLevel and writes color1 or
            // color2 exactly as given, alpha included.
            int nColor, nRed, nGreen, nBlue;
            for (int x = 0; x < nwidth; x++)
            {
                for (int y = 0; y < nheight; ++y)
                {
                    nColor = GetPixel(x, y);//本来像素值；
                    nBlue = nColor & 0xFF;//B
                    nColor >>= 8;
                    nGreen = nColor & 0xFF;//G
                    nColor >>= 8;
                    nRed = nColor & 0xFF;//R
                    nColor >>= 8;
                    // For example, (100,150,200) has a mean of 150; with nLevel 150 it is not
                    // greater, so the pixel gets color2.
                    if ((nRed + nGreen + nBlue) / 3 > nLevel) SetPixel(x, y, color1); else SetPixel(x, y, color2);
                }
            }
        }
        public void Mosaic(int nType, int nVal)
        {
            // The check compares nVal with the source size; when it fails, a message box is shown
            // and nothing is changed.
            if (nVal > width || nVal > height)
            {
                MessageBox.Show("ERROR");
                return;
            }
            int color, x, y;
            //2*nVal+1的整数
            int nSize = 2 * nVal + 1;
            // Every weight is 1 except the centre, which is 2, so the weights add up to nSize
            // squared plus 1 (10 for nVal 1); soft mode passes this matrix to GetColor.
            int[] nMatrix = new int[nSize * nSize];
            int q = 0;//循环变量
            while (q < nSize)
            {
                int p = 0;
                while (p < nSize)
                {
                    nMatrix[q * nSize + p] = 1; //初始化为全1矩阵
                    ++p;
                }
                ++q;
            }
            nMatrix[((nSize - 1) / 2) * nSize + (nSize - 1) / 2] = 2; //中心为2
            // q is reused as the tile centre x. Centres step by nSize from 0, so the first tile in
            // each direction is clipped to nVal+1 pixels; with nVal 2, centres 0, 5 and 10 cover
            // columns 0..2, 3..7 and 8..12.
            q = 0;
            while (q - nVal < nwidth)
            {
                int centerY = 0;
                while (centerY - nVal < nheight)
                {
                    // nType 0 takes the centre pixel, clamped, so a centre past the selection
                    // repeats the edge; any other value takes the weighted average.
                    if (nType == 0)
                    {
                        color = GetPixel(q, centerY);//获得颜色
                    }
                    else
                    {
                        color = GetColor(q, centerY, nMatrix, nSize);
                    }
                    /***
                     * 2*nVal+1的正方形
                     * *****/
                    for (x = Math.Max(q - nVal, 0); x <= q + nVal && x < nwidth; ++x)
                    {
                        for (y = Math.Max(centerY - nVal, 0); y <= centerY + nVal && y < nheight; ++y)
                        {
                            SetPixel(x, y, color);
                        }
                    }
                    centerY = centerY + nSize;
                }
                q = q + nSize;
            }
        }
        //add noise to bitmap
        public void Noise(int nType, int nVal)
        {
            int color, nRedVal, nGreenVal, nBlueVal;
            int rRedVal, rGreenVal, rBlueVal;
            // The magnitude truncates to at most nVal-1 for a whole nVal of 1 or more: with nVal
            // 10, 32766*10/32767 is about 9.9997, which becomes 9, and an nVal of 1 always gives
            // 0.
            double ratio = nVal / 32767.0;//除数
            // The sign flips when a second draw is above 16383, which is 16383 of the 32767
            // possible values, just under half.
            int nHalf = 16383;//left  right  0  32767半数越界
            // Every output pixel is made fully opaque, whatever its input alpha was.
            int alpha = unchecked((int)0xFF000000);
            System.Random nRandom = new System.Random();
            for (int x = 0; x < nwidth; x++)
            {
                for (int y = 0; y < nheight; y++)
                {
                    color = GetPixel(x, y);
                    nRedVal = (color & 0XFF0000) >> 16;
                    nGreenVal = (color & 0xFF00) >> 8;
                    nBlueVal = color & 0xFF;
                    // nType 0 shifts all three channels by the same amount, so the noise is gray;
                    // any other value draws a separate signed offset for each channel.
                    if (nType == 0)
                    {
                        rRedVal = (int)(nRandom.Next(0, 32767) * ratio);//产生随机数
                        if (nRandom.Next(0, 32767) > nHalf) rRedVal = -rRedVal; //50% 一边出界
                        nRedVal += rRedVal;
                        nGreenVal += rRedVal;
                        nBlueVal += rRedVal;
                    }
                    else
                    {
                        rRedVal = (int)(nRandom.Next(0, 32767) * ratio);
                        if (nRandom.Next(0, 32767) > nHalf) rRedVal = -rRedVal;
                        rGreenVal = (int)(nRandom.Next(0, 32767) * ratio);
                        if (nRandom.Next(0, 32767) > nHalf) rGreenVal = -rGreenVal;
                        rBlueVal = (int)(nRandom.Next(0, 32767) * ratio);
                        if (nRandom.Next(0, 32767) > nHalf) rBlueVal = -rBlueVal;
                        nRedVal += rRedVal;
                        nGreenVal += rGreenVal;
                        nBlueVal += rBlueVal;
                    }
                    //防止越界
                    if (nRedVal < 0) nRedVal = 0;
                    if (nRedVal > 255) nRedVal = 255;
                    if (nGreenVal < 0) nGreenVal = 0;
                    if (nGreenVal > 255) nGreenVal = 255;
                    if (nBlueVal < 0) nBlueVal = 0;
                    if (nBlueVal > 255) nBlueVal = 255;

                    color = nBlueVal | nGreenVal << 8 | nRedVal << 16 | alpha;
                    SetPixel(x, y, color);
                }
            }
        }
        //3x3 laplacian
        public void Sharpen()
        {
            // Each output is the kernel average from GetColor over the unchanged chooseBitmap
            // neighbours; see GetColor for worked values.
            int[] matrix = { 1, 0, 1, 0, -8, 0, 1, 0, 1 };
            for (int x = 0; x < nwidth; x++)
            {
                for (int y = 0; y < nheight; y++)
                {
                    SetPixel(x, y, GetColor(x, y, matrix, 3));
                }
            }
        }
        public void SharpenEdge(int Level)
        {
            int[] matrix = { 1, 0, 1, 0, -8, 0, 1, 0, 1 };
            for (int x = 0; x < nwidth; x++)
            {
                for (int y = 0; y < nheight; y++)
                {
                    // A pixel is sharpened only when every channel varies by at least Level across
                    // its 3x3 window; other pixels keep whatever the source held. A Level of 0 or
                    // less sharpens every pixel.
                    if (GetDelta(x, y, 1) >= Level)
                    {
                        SetPixel(x, y, GetColor(x, y, matrix, 3));
                    }
                }
            }
        }
        //twirl the selection around its center
        public void Twirl(int nVal)
        {
            CopyPixel(sourceBitmap, ref tempBitmap);//copy to temp stack 
            int color;
            // The angle in degrees grows in line with distance from the centre: 0 at the centre
            // and nVal at the corner distance len.
            int X0 = (int)(nwidth / 2.0);//x 方向半径
            int Y0 = (int)(nheight / 2.0);//y 方向半径
            double len = Math.Sqrt(X0 * X0 + Y0 * Y0);//半径长
            double fRatio = nVal / len;
            double theta, r, fcos, fsin;
            int u, v, i, j;
            const double radiansPerDegree = Math.PI / 180.0;//角度
            for (i = 0; i < nwidth; i++)
            {
                for (j = 0; j < nheight; j++)
                {
                    // Each destination pixel rotates its offset from the centre by theta and takes
                    // its colour from that point in the snapshot, so every output pixel gets a
                    // value. For a 100x100 selection with nVal 90, len is about 70.7, so at
                    // distance 50 theta is about 63.6 degrees.
                    u = i - X0;
                    v = j - Y0;
                    theta = Math.Sqrt((double)(u * u + v * v)) * fRatio;
                    r = radiansPerDegree * theta;
                    fcos = Math.Cos(r);
                    fsin = Math.Sin(r);

                    int x = (int)(fcos * u - fsin * v + X0);//余弦
                    int y = (int)(fsin * u + fcos * v + Y0);

                    // Positions outside the selection get -1, which packs as opaque white
                    // 0xFFFFFFFF.
                    if (x >= 0 && x < nwidth && y >= 0 && y < nheight)
                    {
                        color = GetPixel2(x, y);//提取临时池数据
                    }
                    else
                    {
                        color = -1;
                    }
                    SetPixel(i, j, color);//设置最终数据
                }
            }
        }
        //median filter 
        public void Median(int nVal)
        {
            int p = 0;
            // The window holds size squared samples and half is the index of the median after
            // sorting: nVal 1 gives 9 samples and index 4, the fifth smallest.
            int size = 2 * nVal + 1;
            int nSize = size * size;
            int half = nSize / 2;//窗口的中心位置
            int i = 0;
            int x, y, j, k;
            int r, g, b;//获得色彩
            // The window is stored as size rows of size entries; sorting is done on the temp
            // copies so the row slots keep their place.
            int[] r_val = new int[nSize];//存颜色的模板
            int[] g_val = new int[nSize];
            int[] b_val = new int[nSize];
            int[] tempR_val = new int[nSize];//存排序的模板
            int[] tempG_val = new int[nSize];
            int[] tempB_val = new int[nSize];
            int rSize = nSize * 4;
            for (int px = 0; px < nwidth; px++)
            {
                for (int py = 0; py < nheight; py++)
                {
                    // At py 0 the rows -nVal..nVal fill slots 0..size-1, and i is reset to 0,
                    // which points at the oldest row.
                    if (py == 0)
                    {/*初始化nvar*2+1行颜色模板*/
                        y = -nVal;
                        j = 0;
                        while (y <= nVal)
                        {
                            x = px - nVal;
                            k = 0;
                            while (x <= px + nVal)
                            {
                                p = GetPixel(x, y);
                                b = p & 0xFF;
                                p >>= 8;
                                g = p & 0xFF;//分离颜色通道
                                p >>= 8;
                                r = p & 0xFF;
                                p >>= 8;
                                r_val[j * size + k] = r;//存储对应颜色变量
                                g_val[j * size + k] = g;
                                b_val[j * size + k] = b;
                                ++x;
                                ++k;
                            }
                            ++y;
                            ++j;//下一行
                        }
                        i = 0;
                    }
                    else
                    {
                        /*将读入的一段颜色数据放入颜色模板；每次读取方式取模判断刷新顺序*/
                        y = py + nVal; //刷新第 py+n行的颜色数据到对应颜色模板上
                        x = px - nVal;
                        k = 0;
                        while (x <= px + nVal)
                        {
                            p = GetPixel(x, y);
                            b = p & 0xFF;
                            p >>= 8;
                            g = p & 0xFF;
                            p >>= 8;
                            r = p & 0xFF;
                            p >>= 8;
                            r_val[i * size + k] = r;//不浪费存储空间的存储方式，且再次读入时根据《刷新》次数动态判断各颜色数据位置，
                            g_val[i * size + k] = g;
                            b_val[i * size + k] = b;
                            ++x;
                            ++k;
                        }
                        // i always points at the oldest row. With nVal 1, py 0 holds rows -1,0,1;
                        // py 1 overwrites slot 0 with row 2; py 2 overwrites slot 1 with row 3.
                        // Slot order does not matter because the values are sorted.
                        i = (i + 1) % size;
                    }
                    // The copy and sort run for every pixel, and each channel's median is taken on
                    // its own, so the output colour may not match any single pixel in the window.
                    memcpy(r_val, ref tempR_val, rSize);
                    memcpy(g_val, ref tempG_val, rSize);
                    memcpy(b_val, ref tempB_val, rSize);
                    BubbleSort(ref tempR_val, nSize);
                    BubbleSort(ref tempG_val, nSize);
                    BubbleSort(ref tempB_val, nSize);
                    // The alpha comes from the last pixel read, after its three shifts.
                    int color = p;
                    p = tempB_val[half] | tempG_val[half] << 8 | tempR_val[half] << 16 | color << 24;//取排序后的中值色彩
                    SetPixel(px, py, p);
                }
            }
        }
        public void Brightness(int r, int g, int b)
        {
            // Adds a signed offset to each channel, clamps to 0..255 and keeps the alpha; for
            // example, red 250 plus 20 gives 255.
            int color, green, blue, red;
            int nAlpha;
            for (int x = 0; x < nwidth; ++x)
            {
                for (int y = 0; y < nheight; ++y)
                {
                    color = GetPixel(x, y);
                    blue = color & 0xFF;
                    color >>= 8;
                    green = color & 0xFF;
                    color >>= 8;
                    red = color & 0xFF;
                    color >>= 8;
                    nAlpha = color;//alpha通道
                    red += r;//取标定颜色处理
                    green += g;
                    blue += b;
                    if (red < 0) red = 0;//防止越界
                    if (red > 255) red = 255;
                    if (green < 0) green = 0;
                    if (green > 255) green = 255;
                    if (blue < 0) blue = 0;
                    if (blue > 255) blue = 255;
                    color = blue | green << 8 | red << 16 | nAlpha << 24;//第二个颜色通道赋值，第三个为颜色，第四个为alpha通道
                    SetPixel(x, y, color);
                }
            }
        }
        //Contrast
        public void Contrast(double nVal)
        {
            // The output is c*fx + 127*(1-fx): nVal 100 leaves the image unchanged, nVal 0 makes
            // every channel 127, and larger values spread channels away from 127. For example,
            // nVal 150 gives fx 1.5 and nAverage -63, so 200 becomes 237 and 50 becomes 12.
            double fx = nVal / 100.0;
            int nAverage = (int)(127.0 * (1 - fx));
            int color, b, x, y, r, g;
            for (y = 0; y < nheight; ++y)
            {
                for (x = 0; x < nwidth; ++x)
                {
                    color = GetPixel(x, y);//get pixel
                    b = color & 0xFF;
                    color >>= 8;
                    g = color & 0xFF;
                    color >>= 8;
                    r = color & 0xFF;
                    color >>= 8;
                    int alpha = color;
                    r = (int)(r * fx) + nAverage;//get the contrast of each Channel
                    g = (int)(g * fx) + nAverage;
                    b = (int)(b * fx) + nAverage;
                    //防止越界
                    if (r < 0) r = 0;
                    if (r > 255) r = 255;
                    if (g < 0) g = 0;
                    if (g > 255) g = 255;
                    if (b < 0) b = 0;
                    if (b > 255) b = 255;
                    /*获得的单位颜色量*/
                    color = b | g << 8 | r << 16 | alpha << 24;//final color
                    SetPixel(x, y, color);//set the final color
                }
            }
        }
        //gamma convert
        public void Gamma(double dVal)
        {
            // Values below 0.02 return without a change.
            if (dVal < 0.02) return;
            byte[] tempcolor = new byte[256];//temp array
            int i = 0;
            while (i < 256)
            {
                // The table holds 255*(i/255)^dVal; i 0 is handled on its own because Log(0) is
                // negative infinity. The base is at most 1, so each entry fits a byte; for dVal
                // 0.5 and i 64 the value is about 127.7, stored as 127.
                tempcolor[i] = i == 0 ? (byte)0 : (byte)(255 * Math.Exp(dVal * Math.Log(i / 255.0)));
                ++i;
            }
            i = 0;
            while (i < nheight)
            {
                int x = 0;
                uint color;
                byte R, G, B, alpha;//channel
                while (x < nwidth)
                {
                    color = (uint)GetPixel(x, i);//get color
                    alpha = (byte)(color >> 24);

                    // On a uint, << and >> are logical shifts, so shifting left 8 and then right
                    // 24 isolates bits 16..23, the red byte.
                    R = (byte)(color << 8 >> 24);
                    G = (byte)(color << 16 >> 24);
                    B = (byte)(color << 24 >> 24);//get color of channel
                    R = tempcolor[R];
                    G = tempcolor[G];
                    B = tempcolor[B];//get gamma value clolor

                    color = B | (uint)G << 8 | (uint)R << 16 | (uint)alpha << 24;//set final color
                    SetPixel(x, i, (int)color);//set final color to every pixel
                    x++;
                }
                i++;
            }
        }
        //change the hue of bitmap
        public void Hue(int R, int G, int B)
        {
            // If any target channel is outside 0..255, the method returns without a change.
            if (R < 0 || R > 255 ||
                G < 0 || G > 255 ||
                B < 0 || B > 255) return;

            int[] first = new int[256];
            int[] second = new int[256];
            int[] third = new int[256];
            int tempcolor;//获得临时颜色
            // A gray level equal to MaxVal maps exactly to (R,G,B). MinVal is at least 1 because
            // MaxVal is at most 255, so the second table loop always runs.
            int MaxVal = (R + G + B) / 3;
            int MinVal = 256 - MaxVal;
            double scale, val;
            if (MaxVal > 0)
            {
                scale = 1.0 / MaxVal;
                tempcolor = 0;
                while (tempcolor <= MaxVal)
                {
                    val = scale * tempcolor;
                    first[tempcolor] = (int)(R * val);//每个颜色通道分配的颜色量
                    second[tempcolor] = (int)(G * val);//获取的颜色量渐变
                    third[tempcolor] = (int)(B * val);
                    ++tempcolor;
                }
            }
            if (MinVal > 0)
            {
                scale = 1.0 / MinVal;
                // Levels from MaxVal up to 255 blend from the target toward white, and the MaxVal
                // entry is written again with the same target. For (200,100,0), MaxVal is 100;
                // level 50 maps to (100,50,0), and level 255 gives red of about 254.
                tempcolor = MaxVal;
                while (tempcolor < 256)
                {
                    val = scale * (tempcolor - MaxVal);
                    first[tempcolor] = (int)(R * (1.0 - val) + 255.0 * val);
                    second[tempcolor] = (int)(G * (1.0 - val) + 255.0 * val);
                    third[tempcolor] = (int)(B * (1.0 - val) + 255.0 * val);
                    ++tempcolor;
                }
            }
            uint color, red, green, blue;         
            int Y = 0;     
            while(Y<nheight){
                for (int X = 0; X < nwidth; ++X) {
                    color = (uint)GetPixel(X, Y);//获取起初的颜色数值值
                    red = color << 8 >> 24;
                    green = color << 16 >> 24;
                    blue = color << 24 >> 24;
                    // The pixel's channel mean picks the table entry, and the alpha is forced to
                    // 0xFF, so any input transparency is dropped.
                    tempcolor = (int)(red + green + blue) / 3;//转换新的颜色值
                    color = (uint)(first[tempcolor] << 16) + (uint)(second[tempcolor] << 8) + (uint)third[tempcolor] + 0xFF000000;//新的颜色
                    SetPixel(X, Y, (int)color);//设置为新的颜色色彩

                }
                ++Y;
            }
        }
        //去色（变灰度图）
        public void Desaturate()
        {
            // Replaces each pixel with its weighted gray in all three channels and makes it
            // opaque; pure red 255 becomes about 54.
            uint nColor;
            byte nRed, nGreen, nBlue, nGray;
            int y = 0;
            while (y < nheight)
            {
                for (int x = 0; x < nwidth; x++)
                {
                    nColor = (uint)GetPixel(x, y);
                    nRed = (byte)(nColor << 8 >> 24);
                    nGreen = (byte)(nColor << 16 >> 24);
                    nBlue = (byte)(nColor << 24 >> 24);//分离颜色分量
                    nGray = (byte)(0.2125 * nRed + 0.7154 * nGreen + 0.0721 * nBlue);//灰度处理
                    nColor = (uint)((nGray << 16) + (nGray << 8) + nGray + 0xff000000);//处理后的灰色
                    SetPixel(x, y, (int)nColor);//设置该处颜色
                }
                ++y;
            }
        }
        //图像色彩翻转效果
        public void Invert()
        {
            // Replaces each channel with 255 minus its value and sets the alpha to 0xFF.
            uint nColor;
            uint nRed, nGreen, nBlue;//各种参数
            int y = 0;
            while (y < nheight)
            {
                int x = 0;
                while (x < nwidth)
                {
                    nColor = (uint)GetPixel(x, y);//获取图像像素值
                    nRed = nColor << 8 >> 24;//分离三基色
                    nGreen = nColor << 16 >> 24;
                    nBlue = nColor << 24 >> 24;
                    nRed = 255 - nRed;//翻转颜色
                    nGreen = 255 - nGreen;
                    nBlue = 255 - nBlue;
                    nColor = (uint)(nRed << 16) + (uint)(nGreen << 8) + (uint)nBlue + 0xff000000;//其他处理
                    SetPixel(x, y, (int)nColor);
                    x++;
                }
                y++;
            }
        }
        public void Lightness(int nRedVal, int nGreenVal, int nBlueVal)
        {
            // Each argument is a percentage: 100 leaves a channel unchanged, 50 halves it, and 200
            // doubles it, capped at 255 (150 becomes 255). Any negative argument returns without a
            // change, and the alpha is kept.
            if (nRedVal < 0 || nGreenVal < 0 || nBlueVal < 0) return;
            double ratRed = nRedVal / 100.0;
            double ratGreen = nGreenVal / 100.0;
            double ratBlue = nBlueVal / 100.0;//颜色的渐变值
            int color, nRed, nGreen, nBlue;
            int nAlpha;
            for (int y = 0; y < nheight; y++)
            {
                for (int x = 0; x < nwidth; x++)
                {
                    color = GetPixel(x, y);
                    nBlue = color & 0xFF;
                    color >>= 8;
                    nGreen = color & 0xFF;
                    color >>= 8;
                    nRed = color & 0xFF;
                    color >>= 8;
                    nAlpha = color;
                    nRed = (int)(nRed * ratRed);//获得的颜色
                    nGreen = (int)(nGreen * ratGreen);
                    nBlue = (int)(nBlue * ratBlue);
                    if (nRed > 255) nRed = 255;
                    if (nGreen > 255) nGreen = 255;
                    if (nBlue > 255) nBlue = 255;//越界
                    if (nRed < 0) nRed = 0;
                    if (nGreen < 0) nGreen = 0;
                    if (nBlue < 0) nBlue = 0;
                    color = nBlue | nGreen << 8 | nRed << 16 | nAlpha << 24;
                    SetPixel(x, y, color);
                }
            }
        }
    }
}
