/*
 * Composites two bitmaps through a mask in 5x5 px cells, sampling each cell's colour at its
 * top-left pixel. A cell takes its colour from input2 when the mask's red value there lies in
 * [min, max), and from input otherwise. When input is null, the cells outside the range are left
 * unpainted. Both inputs are sampled at mask coordinates, so they must be at least the mask's
 * size. zoomX and zoomY scale both the cell position and the cell size.
 */
using System.Drawing.Drawing2D;
using System.Drawing;

namespace renvoto
{
    class UniversalTrans
    {
        /// <summary>
        /// 万能トランシェクション
        /// </summary>
        /// <param name="input">基準画像</param>
        /// <param name="mask">マスク用のビットマップ。R値のみ使用します。</param>
        /// <param name="output">出力画像</param>
        /// <param name="min">MASK画像中での表示開始の色(この値を含む)</param>
        /// <param name="max">MASK画像中での表示終了の色(この値を含まない)</param>

        public static void Trans(Bitmap input, Bitmap input2, Bitmap mask, Graphics output, int min, int max, float zoomX = 1f, float zoomY = 1f)
        {
            for (int y = 0; y < mask.Height; y += 5)
            {
                for (int x = 0; x < mask.Width; x += 5)
                {
                    Color C = mask.GetPixel(x, y);
                    if (C.R >= min && C.R < max)
                    {
                        using (Brush block = new SolidBrush(input2.GetPixel(x, y)))
                            output.FillRectangle(block, x * zoomX, y * zoomY, 5 * zoomX, 5 * zoomY);
                    }
                    else
                    {
                        if (input != null)
                        {
                            using (Brush block = new SolidBrush(input.GetPixel(x, y)))
                                output.FillRectangle(block, x * zoomX, y * zoomY, 5 * zoomX, 5 * zoomY);
                        }
                    }
                }
            }
        }
    }
}
