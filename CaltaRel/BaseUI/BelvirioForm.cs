/*
 * Base Windows Forms window that derived forms share for default size, name and the current
 * operator's identity. UserID and PermissionLevel read and write static fields, so a value set
 * through any form is seen by every form in the process. Both constructors run
 * InitializeComponent, and Dispose releases the components container before the base form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CaltaRel.BaseUI
{
    /// <summary>
    /// 窗体基础类
    /// </summary>
    public class BelvirioForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Static, so shared by every instance; these stay empty and zero until something assigns
        /// them.
        /// </summary>
        private static string m_UserID = "";
        private static int m_PermissionLevel = 0;


        /// <summary>
        /// 构造函数
        /// </summary>
        public BelvirioForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="container"></param>
        public BelvirioForm(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// 监听发送过来的操作员信息
        /// </summary>
        public virtual string UserID
        {
            get
            {
                return m_UserID;
            }
            set
            {
                m_UserID = value;

            }
        }

        /// <summary>
        /// 监听发送过来的权限级别
        /// </summary>
        public virtual int PermissionLevel
        {
            get
            {
                return m_PermissionLevel;
            }
            set
            {
                m_PermissionLevel = value;
            }
        }



        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not on the finalizer path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Sets the default client area to 303 by 262 pixels and the control name, with layout
        /// suspended so both apply in one pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // BelvirioForm
            //
            ClientSize = new System.Drawing.Size(303, 262);
            Name = "BelvirioForm";
            this.ResumeLayout(false);
        }
        #endregion

    }
}
