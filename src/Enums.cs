/*
 * Defines the fixed image size choices as shared read-only ImageSizeOption instances: three sizes
 * with a 4:3 ratio and one that keeps the original size.
 */
namespace Notify2
{
    class Enums
    {
        /// <summary>
        /// Id holds the width as text, e.g. "640" for 640×480.
        /// </summary>
        public static readonly ImageSizeOption ImageSizeOption640 = new ImageSizeOption()
        {
            Id = "640",
            Width = 640,
            Height = 480,
            KeepOriginalSize = false
        };

        public static readonly ImageSizeOption ImageSizeOption800 = new ImageSizeOption()
        {
            Id = "800",
            Width = 800,
            Height = 600,
            KeepOriginalSize = false
        };

        public static readonly ImageSizeOption ImageSizeOption1024 = new ImageSizeOption()
        {
            Id = "1024",
            Width = 1024,
            Height = 768,
            KeepOriginalSize = false
        };

        /// <summary>
        /// The only option with KeepOriginalSize true; its Width and Height are -1 rather than a
        /// size.
        /// </summary>
        public static readonly ImageSizeOption ImageSizeOptionKeepOriginal = new ImageSizeOption()
        {
            Id = "original",
            Width = -1,
            Height = -1,
            KeepOriginalSize = true
        };
    }
}
