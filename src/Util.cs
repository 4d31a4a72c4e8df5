using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Shows numbers on rows of digit animators: frame d of an animator shows the digit d.
    /// </summary>
    public static class Util
    {
        public enum FillType
        {
            AlignLeft,          // 从左边开始，多余的位置隐藏
            AlignRight,         // 靠右，多余的位置隐藏
            AlignRightFillZero, // 靠右，多余的位置显示0
        }

        /// <summary>
        /// Fills the array with the animators of the children name0, name1, ... of parent; name0
        /// is the leftmost digit.
        /// </summary>
        public static void GetNumberAnimator(tk2dSpriteAnimator[] animators, Transform parent, string name)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i] = parent.FindChild(name + i).GetComponent<tk2dSpriteAnimator>();
            }
        }

        /// <summary>
        /// Shows the number one digit an animator; a number longer than the row keeps its lowest
        /// digits.
        /// </summary>
        public static void FillNumber(tk2dSpriteAnimator[] animators, int number, FillType type)
        {
            string digits = System.Math.Max(number, 0).ToString();
            if (digits.Length > animators.Length)
            {
                digits = digits.Substring(digits.Length - animators.Length);
            }
            if (type == FillType.AlignRightFillZero)
            {
                digits = digits.PadLeft(animators.Length, '0');
            }
            int first = type == FillType.AlignLeft ? 0 : animators.Length - digits.Length;
            for (int i = 0; i < animators.Length; i++)
            {
                bool used = i >= first && i < first + digits.Length;
                animators[i].gameObject.SetActive(used);
                if (used)
                {
                    animators[i].SetFrame(digits[i - first] - '0');
                }
            }
        }
    }
}
