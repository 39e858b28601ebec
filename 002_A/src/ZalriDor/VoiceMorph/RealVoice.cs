/*
 * Shows the names held by a ProtectedVoice in a read-only grid and closes with DialogResult.Yes.
 * The grid's two columns bind to each name's Name and ID properties, and automatic column
 * generation is off, so no other properties appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SBUtility;
using ZalriDor.VoiceMorph.Language;

namespace ZalriDor.VoiceMorph
{
    public class RealVoice:Form
    {
        public ProtectedVoice m_voice;
        private IContainer components;
        private DataGridView dataGridView1;
        private Button btnClose;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn IDColumn;

        public RealVoice(ProtectedVoice p)
        {
            m_voice = p;
            this.InitializeComponent();
            this.dataGridView1.AutoGenerateColumns = false;
        }

        private void RealVoice_Load(object sender, EventArgs e)
        {
            // The list is copied into an array when the form loads, so later changes to
            // m_voice.m_names do not show in the open grid.
            ProtectedVoiceName[] names = m_voice.m_names.ToArray();
            this.dataGridView1.DataSource = names;
            this.dataGridView1.Invalidate();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Callers that test ShowDialog's result get Yes from this button.
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealVoice));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.IDColumn});
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            // 
            // NameColumn
            // 
            this.NameColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // IDColumn
            // 
            this.IDColumn.DataPropertyName = "ID";
            resources.ApplyResources(this.IDColumn, "IDColumn");
            this.IDColumn.Name = "IDColumn";
            this.IDColumn.ReadOnly = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // RealVoice
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dataGridView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "RealVoice";
            this.Load += new System.EventHandler(this.RealVoice_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        
    }
}
