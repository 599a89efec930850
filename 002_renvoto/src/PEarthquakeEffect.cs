/*
 * Shakes the whole frame vertically. Each Update moves an offset two pixels up or down and
 * reverses it once it passes ten. Draw paints the input image shifted by that offset, with black
 * bars over the uncovered gap. After ten reversals Update resets all state and returns true, so
 * the same instance can run again from rest.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace renvoto
{
	/// <summary>
	/// 地震エフェクト
	/// </summary>
	class PEarthquakeEffect : IEffect
	{
		private int locY = 0;
		private bool isDown = false;
		private int max = 10;
		private int interval = 2;
		private int wave = 10;
		
		#region IEffect members
		public bool IsSleeping
		{
			get { return false; }
		}
		
		/// <summary>
		/// 影響しない
		/// </summary>
		public bool IsModal
		{
			get { return false; }
		}
		
		/// <summary>
		/// 描画する
		/// </summary>
		public bool IsVisible
		{
			get { return true; }
		}
		
		
		/// <summary>
		/// 地震エフェクト
		/// </summary>
		/// <returns>波を使い切ったらtrue</returns>
		public bool Update()
		{
			if (isDown)
			{
				locY += interval;
			}
			else
			{
				locY -= interval;
			}
			
			if(Math.Abs(locY) > max)
			{
				isDown = !isDown;
				
				// Starting from 0 and moving up, the first reversal comes at -12 after six
				// updates. Each later one comes twelve updates apart, from -12 to 12 and back. The
				// tenth reversal ends the shake.
				if((wave -= 1) <= 0)
				{
					wave = 10;
					isDown = false;
					locY = 0;
					return true;
				}
			}
			
			return false;
		}
		
		public void Draw(Bitmap inputImage, Graphics input, Graphics output, int inputWidth, int inputHeight, int outputWidth, int outputHeight)
		{
			// The offset is scaled by the integer ratio outputHeight / inputHeight: 960 / 480
			// gives 2, so locY -12 shifts by -24. The top bar covers the gap when the image moves
			// down; the bottom bar covers the gap when it moves up.
			output.FillRectangle(Brushes.Black, 0, 0, outputWidth, locY * (outputHeight / inputHeight));
			output.FillRectangle(Brushes.Black, 0, outputHeight + locY * (outputHeight / inputHeight), outputWidth, -locY * (outputHeight / inputHeight));
			
			if (inputWidth == outputWidth && inputHeight == outputHeight)
			{
				output.DrawImage(inputImage, 0, locY);
			} else {
				output.DrawImage(inputImage, new Rectangle(0, locY * (outputHeight / inputHeight), outputWidth, outputHeight));
			}
		}
		
		#endregion
	}
}
