/*
 * A designer-style component shell that owns a component container, creates it in
 * InitializeComponent, and disposes it together with itself when disposed with managed cleanup
 * requested.
 */
using System.ComponentModel;
namespace TorriBex.KnRichText 
{
    public class KnOriginalRichText : System.ComponentModel.Component
    {
        private System.ComponentModel.IContainer components = null;// 必需的设计器变量。
        
        public KnOriginalRichText()
        {
            // 该调用是设计器所必需的。
            InitializeComponent();
        }

        /// <param name="container"></param>
        public KnOriginalRichText(System.ComponentModel.IContainer container)
        {
            // Registering with the supplied container makes that container dispose this component
            // when the container itself is disposed.
            container.Add(this);
            // 该调用是设计器所必需的。
            InitializeComponent();
        }
        
        /// <summary>释放所有正在使用的资源。</summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on explicit disposal; during finalization (disposing
            // false) other managed objects must not be touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
