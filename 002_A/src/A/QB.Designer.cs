namespace A
{
    partial class QB
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer cqq;
        private System.Windows.Forms.Label cqr;
        private AB cqs;
        private System.Windows.Forms.Label cqt;
        private AB cqu;
        private System.Windows.Forms.Label cqv;
        private System.Windows.Forms.CheckBox cqw;
        private QM cqx;
        private QM cqy;
        private AB cqz;
        private AB cra;
        private System.Windows.Forms.Label crb;
        private System.Windows.Forms.Label crc;
        private QM crd;
        private QM cre;
        private EK crf;
        private AB crg;
        private System.Windows.Forms.CheckBox crh;
        private System.Windows.Forms.CheckBox cri;
        private System.Windows.Forms.Label crj;
        private EZ crk;
        private System.Windows.Forms.Label crl;
        private System.Windows.Forms.Label crm;
        private System.Windows.Forms.CheckBox crn;
        private EZ cro;
        private System.Windows.Forms.Label crp;
        private System.Windows.Forms.Label crq;
        private EZ crr;
        private System.Windows.Forms.Label crs;
        private System.Windows.Forms.Label crt;
        private System.Windows.Forms.CheckBox cru;
        private System.Windows.Forms.ToolTip crv;
        private QM crw;
        private System.Windows.Forms.CheckBox crx;
        private QM cry;
        private EK crz;
        private EK csa;
        private System.Windows.Forms.CheckBox csb;
        private System.Windows.Forms.CheckBox csc;
        private AB csd;
        private AB cse;
        private System.Windows.Forms.Label csf;
        private System.Windows.Forms.Label csg;
    }
}
