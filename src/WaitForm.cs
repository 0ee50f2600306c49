/*
 * Dialog that shows a wait notice; its layout comes from InitializeComponent.
 */
using System.Windows.Forms;

namespace POSLinkTest
{
    public partial class WaitForm : Form
    {
        public WaitForm()
        {
            InitializeComponent();
        }
    }
}
