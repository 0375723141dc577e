using System.Windows.Forms;

namespace LyricSnapper
{
    /// <summary>
    /// The main window.
    /// </summary>
    class LyricSnapperMain : Form
    {
    }
}
