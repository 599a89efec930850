/*
 * Keeps a stack of effects with the newest at index 0, and only that front effect is updated and
 * drawn. The constructor puts a NoEffect at the bottom, and Remove never drops the last entry, so
 * effects[0] always exists. Update skips a sleeping front effect; otherwise, when the effect's
 * Update reports done, it pops it and the one beneath becomes active.
 */
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// エフェクト、変形を管理します
    /// </summary>
    public class EffectsManager
    {
        private List<IEffect> effects = new List<IEffect>();

        /// <summary>
        /// エフェクトマネージャを構築します
        /// </summary>
        public EffectsManager()
        {
            effects.Add(new NoEffect());
        }

        public IEffect AvailableEffect
        {
            get { return effects[0]; }
        }

        /// <summary>
        /// True only while the front effect is modal. NoEffect is not modal, so this is false when
        /// only it remains.
        /// </summary>
        public bool HasModal
        {
            get { return effects[0].IsModal; }
        }

        /// <summary>
        /// 適用されているすべてのエフェクトを更新します
        /// </summary>
        public void Update()
        {
            if (!AvailableEffect.IsSleeping )
            {
                if (AvailableEffect.Update())
                    Remove();
            }
        }

        /// <summary>
        /// 与えられたフレームのグラフィックスに対してエフェクトを適用します
        /// </summary>
        public void Draw(Bitmap inputImage, Graphics input, Graphics output, int inputWidth, int inputHeight, int outputWidth, int outputHeight)
        {
            if (AvailableEffect.IsVisible)
            {
                AvailableEffect.Draw(inputImage, input, output, inputWidth, inputHeight, outputWidth, outputHeight);
            }
        }

        /// <summary>
        /// エフェクトを追加します
        /// </summary>
        public void Add(IEffect item)
        {
            // Inserting at index 0 makes the new effect active and suspends the current one until
            // the new one is removed.
            effects.Insert(0, item);
        }

        /// <summary>
        /// 有効なエフェクトを除去します
        /// </summary>
        public void Remove()
        {
            if (effects.Count > 1)
                effects.RemoveAt(0);
        }
    }
}
