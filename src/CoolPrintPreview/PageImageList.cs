/*
 * Declares a list of images that is otherwise the same as List<Image>.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CoolPrintPreview
{
    class PageImageList : List<Image>
    {
    }
}
