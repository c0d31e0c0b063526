using System.Windows.Forms;

namespace SMS_Utility
{
    /// <summary>
    /// Engineer mode. Its menu item is on no menu in this version, so the form holds nothing yet.
    /// </summary>
    public partial class frmEngineerMode : Form
    {
        public frmEngineerMode(frmMain Mf)
        {
            InitializeComponent();
        }
    }
}
