/*
 * Empty Windows Forms window titled "Form1". Its designer container is created in
 * InitializeComponent and disposed along with the form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MixTraffic
{
    public partial class Form1 : Form
    {
        private IContainer components = null;
        public Form1()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Form1";
        }
    }
}
