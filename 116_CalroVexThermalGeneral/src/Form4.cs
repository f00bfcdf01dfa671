/*
 * Builds a borderless child form for entering sample details, a data-store group with a local and
 * a copy-to file path, and a rounded advanced-test panel with sampling, unload-temperature and
 * delay fields. The constructor lays out the controls, turns on double-buffered user painting, and
 * then embeds the form inside the panel it is given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral
{
    public class Form4 : Form
    {
        private Label label12;
        private GroupBox groupBox3;
        private CheckBox checkBox2;
        private Button button5;
        private Button button2;
        private Button btBrowseDataFolder;
        private TextBox textBox7;
        private TextBox textBox6;
        private Label label9;
        private Label label3;
        private TextBox tbSampleName;
        private Label label5;
        private TextBox txSamleSize;
        private TextBox textBox1;
        private Label label6;
        private ComboBox cbRefPan1;
        private ComboBox cbbRefPan2;
        private Label label7;
        private Label label1;
        private CalroVex.UIComponents.TAPanel pnAdvancedTest;
        private Button btnAdvExit;
        private Label label19;
        private TextBox textBox13;
        private Label label18;
        private TextBox textBox12;
        private TextBox textBox11;
        private CheckBox checkBox1;
        private Label lbDelayTime;
        private Label lbTitle;
        private Label label17;
        private TextBox textBox3;
        private Label label14;
        /// <summary>
        /// Stays null unless designer components are added, so Dispose checks it first.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The parent must not be null, because the form adds itself to parent.Controls.
        /// </summary>
        public Form4(Panel parent)
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.DoubleBuffer |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.ResizeRedraw |
                    ControlStyles.UserPaint |
                    ControlStyles.SupportsTransparentBackColor, true);
            // This must run before the form is added to the parent, since WinForms rejects a
            // top-level form as a child control.
            this.SetTopLevel(false);
            parent.Controls.Add(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox3 = new GroupBox();
            this.checkBox2 = new CheckBox();
            this.button5 = new Button();
            this.button2 = new Button();
            this.btBrowseDataFolder = new Button();
            this.textBox7 = new TextBox();
            this.textBox6 = new TextBox();
            this.label9 = new Label();
            this.label12 = new Label();
            this.label1 = new Label();
            this.label7 = new Label();
            this.cbbRefPan2 = new ComboBox();
            this.cbRefPan1 = new ComboBox();
            this.label6 = new Label();
            this.textBox1 = new TextBox();
            this.txSamleSize = new TextBox();
            this.label5 = new Label();
            this.tbSampleName = new TextBox();
            this.label3 = new Label();
            this.pnAdvancedTest = new CalroVex.UIComponents.TAPanel();
            this.btnAdvExit = new Button();
            this.label19 = new Label();
            this.textBox13 = new TextBox();
            this.label18 = new Label();
            this.textBox12 = new TextBox();
            this.textBox11 = new TextBox();
            this.checkBox1 = new CheckBox();
            this.lbDelayTime = new Label();
            this.lbTitle = new Label();
            this.label17 = new Label();
            this.textBox3 = new TextBox();
            this.label14 = new Label();
            this.groupBox3.SuspendLayout();
            this.pnAdvancedTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBox2);
            this.groupBox3.Controls.Add(this.button5);
            this.groupBox3.Controls.Add(this.button2);
            this.groupBox3.Controls.Add(this.btBrowseDataFolder);
            this.groupBox3.Controls.Add(this.textBox7);
            this.groupBox3.Controls.Add(this.textBox6);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Location = new Point(22, 313);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(421, 99);
            this.groupBox3.TabIndex = 72;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = " Data Store";
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = CheckState.Checked;
            this.checkBox2.Location = new Point(16, 61);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new Size(62, 17);
            this.checkBox2.TabIndex = 34;
            this.checkBox2.Text = "Copy to";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // button5
            // 
            this.button5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button5.Image = CalroVex.ThermalResources.Properties.Resources.column_chart;
            this.button5.Location = new Point(916, 25);
            this.button5.Margin = new Padding(0);
            this.button5.Name = "button5";
            this.button5.Size = new Size(24, 24);
            this.button5.TabIndex = 33;
            this.button5.TextAlign = ContentAlignment.TopCenter;
            this.button5.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button2.Image = CalroVex.ThermalResources.Properties.Resources.server_add;
            this.button2.Location = new Point(916, 58);
            this.button2.Margin = new Padding(0);
            this.button2.Name = "button2";
            this.button2.Size = new Size(24, 24);
            this.button2.TabIndex = 36;
            this.button2.TextAlign = ContentAlignment.TopCenter;
            this.button2.UseVisualStyleBackColor = true;
            // 
            // btBrowseDataFolder
            // 
            this.btBrowseDataFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btBrowseDataFolder.Image = CalroVex.ThermalResources.Properties.Resources.folder_into;
            this.btBrowseDataFolder.Location = new Point(888, 25);
            this.btBrowseDataFolder.Margin = new Padding(0);
            this.btBrowseDataFolder.Name = "btBrowseDataFolder";
            this.btBrowseDataFolder.Size = new Size(24, 24);
            this.btBrowseDataFolder.TabIndex = 32;
            this.btBrowseDataFolder.TextAlign = ContentAlignment.TopCenter;
            this.btBrowseDataFolder.UseVisualStyleBackColor = true;
            // 
            // textBox7
            // 
            this.textBox7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox7.Location = new Point(99, 59);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new Size(306, 20);
            this.textBox7.TabIndex = 35;
            this.textBox7.Text = "\\\\fileserver.example\\public\\NG-Tset\\DataTest.001";
            // 
            // textBox6
            // 
            this.textBox6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox6.Location = new Point(99, 26);
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new Size(306, 20);
            this.textBox6.TabIndex = 31;
            this.textBox6.Text = "C:\\TA\\DATA\\DSC\\NG\\DataTest.001";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(13, 29);
            this.label9.Name = "label9";
            this.label9.Size = new Size(54, 13);
            this.label9.TabIndex = 11;
            this.label9.Text = "File Name";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(34, 290);
            this.label12.Name = "label12";
            this.label12.Size = new Size(56, 13);
            this.label12.TabIndex = 62;
            this.label12.Text = "Comments";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(189, 234);
            this.label1.Name = "label1";
            this.label1.Size = new Size(21, 13);
            this.label1.TabIndex = 56;
            this.label1.Text = "mg";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(292, 234);
            this.label7.Name = "label7";
            this.label7.Size = new Size(21, 13);
            this.label7.TabIndex = 57;
            this.label7.Text = "mg";
            // 
            // cbbRefPan2
            // 
            this.cbbRefPan2.FormattingEnabled = true;
            this.cbbRefPan2.Items.AddRange(new object[] { "R1", "R2", "R3", "R4", "R5", "none" });
            this.cbbRefPan2.Location = new Point(226, 258);
            this.cbbRefPan2.Name = "cbbRefPan2";
            this.cbbRefPan2.Size = new Size(87, 21);
            this.cbbRefPan2.TabIndex = 68;
            this.cbbRefPan2.Text = "R3";
            // 
            // cbRefPan1
            // 
            this.cbRefPan1.FormattingEnabled = true;
            this.cbRefPan1.ItemHeight = 13;
            this.cbRefPan1.Items.AddRange(new object[] { "R1", "R2", "R3", "R4", "R5", "none" });
            this.cbRefPan1.Location = new Point(120, 259);
            this.cbRefPan1.Name = "cbRefPan1";
            this.cbRefPan1.Size = new Size(84, 21);
            this.cbRefPan1.TabIndex = 55;
            this.cbRefPan1.Text = "R1";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(34, 262);
            this.label6.Name = "label6";
            this.label6.Size = new Size(75, 13);
            this.label6.TabIndex = 53;
            this.label6.Text = "Reference 1-2";
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(226, 231);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(60, 20);
            this.textBox1.TabIndex = 64;
            this.textBox1.Text = "3.456";
            // 
            // txSamleSize
            // 
            this.txSamleSize.Location = new Point(120, 231);
            this.txSamleSize.Name = "txSamleSize";
            this.txSamleSize.Size = new Size(63, 20);
            this.txSamleSize.TabIndex = 63;
            this.txSamleSize.Text = "0.000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(34, 234);
            this.label5.Name = "label5";
            this.label5.Size = new Size(45, 13);
            this.label5.TabIndex = 52;
            this.label5.Text = "Size 1-2";
            // 
            // tbSampleName
            // 
            this.tbSampleName.Location = new Point(120, 203);
            this.tbSampleName.Name = "tbSampleName";
            this.tbSampleName.Size = new Size(193, 20);
            this.tbSampleName.TabIndex = 60;
            this.tbSampleName.Text = "Sample from RTH experiment";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(34, 206);
            this.label3.Name = "label3";
            this.label3.Size = new Size(35, 13);
            this.label3.TabIndex = 50;
            this.label3.Text = "Name";
            // 
            // pnAdvancedTest
            // 
            this.pnAdvancedTest.BackColor = SystemColors.Control;
            this.pnAdvancedTest.BorderColor = Color.SandyBrown;
            this.pnAdvancedTest.BorderWidth = 0;
            this.pnAdvancedTest.Controls.Add(this.btnAdvExit);
            this.pnAdvancedTest.Controls.Add(this.label19);
            this.pnAdvancedTest.Controls.Add(this.textBox13);
            this.pnAdvancedTest.Controls.Add(this.label18);
            this.pnAdvancedTest.Controls.Add(this.textBox12);
            this.pnAdvancedTest.Controls.Add(this.textBox11);
            this.pnAdvancedTest.Controls.Add(this.checkBox1);
            this.pnAdvancedTest.Controls.Add(this.lbDelayTime);
            this.pnAdvancedTest.Controls.Add(this.lbTitle);
            this.pnAdvancedTest.Controls.Add(this.label17);
            this.pnAdvancedTest.Controls.Add(this.textBox3);
            this.pnAdvancedTest.Controls.Add(this.label14);
            this.pnAdvancedTest.CornerRadius = 10;
            this.pnAdvancedTest.GradientBeginColor = Color.White;
            this.pnAdvancedTest.GradientEndColor = Color.DarkKhaki;
            this.pnAdvancedTest.Location = new Point(66, 39);
            this.pnAdvancedTest.Name = "pnAdvancedTest";
            this.pnAdvancedTest.ShadowOffset = 0;
            this.pnAdvancedTest.Size = new Size(347, 134);
            this.pnAdvancedTest.TabIndex = 24;
            // 
            // btnAdvExit
            // 
            this.btnAdvExit.BackgroundImage = CalroVex.ThermalResources.Properties.Resources.error;
            this.btnAdvExit.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnAdvExit.Location = new Point(299, 6);
            this.btnAdvExit.Name = "btnAdvExit";
            this.btnAdvExit.Size = new Size(31, 29);
            this.btnAdvExit.TabIndex = 5;
            this.btnAdvExit.UseVisualStyleBackColor = true;
            this.btnAdvExit.Visible = false;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = Color.Transparent;
            this.label19.Location = new Point(292, 92);
            this.label19.Name = "label19";
            this.label19.Size = new Size(23, 13);
            this.label19.TabIndex = 9;
            this.label19.Text = "min";
            // 
            // textBox13
            // 
            this.textBox13.Location = new Point(186, 89);
            this.textBox13.Name = "textBox13";
            this.textBox13.Size = new Size(100, 20);
            this.textBox13.TabIndex = 8;
            this.textBox13.Text = "0.10";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.BackColor = Color.Transparent;
            this.label18.Location = new Point(292, 69);
            this.label18.Name = "label18";
            this.label18.Size = new Size(18, 13);
            this.label18.TabIndex = 7;
            this.label18.Text = "˚C";
            // 
            // textBox12
            // 
            this.textBox12.Location = new Point(245, 66);
            this.textBox12.Name = "textBox12";
            this.textBox12.Size = new Size(41, 20);
            this.textBox12.TabIndex = 6;
            this.textBox12.Text = "45.00";
            // 
            // textBox11
            // 
            this.textBox11.Location = new Point(198, 66);
            this.textBox11.Name = "textBox11";
            this.textBox11.Size = new Size(41, 20);
            this.textBox11.TabIndex = 6;
            this.textBox11.Text = "35.00";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.BackColor = Color.Transparent;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = CheckState.Checked;
            this.checkBox1.Location = new Point(34, 68);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(161, 17);
            this.checkBox1.TabIndex = 5;
            this.checkBox1.Text = "Unload Temperature Range:";
            this.checkBox1.UseVisualStyleBackColor = false;
            // 
            // lbDelayTime
            // 
            this.lbDelayTime.AutoSize = true;
            this.lbDelayTime.BackColor = Color.Transparent;
            this.lbDelayTime.Location = new Point(31, 92);
            this.lbDelayTime.Name = "lbDelayTime";
            this.lbDelayTime.Size = new Size(60, 13);
            this.lbDelayTime.TabIndex = 4;
            this.lbDelayTime.Text = "Delay Time";
            // 
            // lbTitle
            // 
            this.lbTitle.BackColor = Color.Transparent;
            this.lbTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbTitle.Location = new Point(37, 9);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(269, 23);
            this.lbTitle.TabIndex = 3;
            this.lbTitle.Text = "Step D";
            this.lbTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = Color.Transparent;
            this.label17.Location = new Point(251, 54);
            this.label17.Name = "label17";
            this.label17.Size = new Size(26, 13);
            this.label17.TabIndex = 2;
            this.label17.Text = "s/pt";
            // 
            // textBox3
            // 
            this.textBox3.Location = new Point(186, 51);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new Size(59, 20);
            this.textBox3.TabIndex = 1;
            this.textBox3.Text = "0.20";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = Color.Transparent;
            this.label14.Location = new Point(61, 54);
            this.label14.Name = "label14";
            this.label14.Size = new Size(120, 13);
            this.label14.TabIndex = 0;
            this.label14.Text = "Data Sampling Interval: ";
            // 
            // Form4
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Azure;
            this.ClientSize = new Size(520, 474);
            this.Controls.Add(this.pnAdvancedTest);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbbRefPan2);
            this.Controls.Add(this.cbRefPan1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.txSamleSize);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbSampleName);
            this.Controls.Add(this.label3);
            this.Cursor = Cursors.Hand;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Form4";
            this.Text = "Form4";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.pnAdvancedTest.ResumeLayout(false);
            this.pnAdvancedTest.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
