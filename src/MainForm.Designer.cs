namespace Torderel.Tool.ErgSteu.Cleantool
{
  partial class MainForm
  {
    private System.ComponentModel.IContainer components;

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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.button1 = new System.Windows.Forms.Button();
      this.mainFormControllerBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.extendedGrid1 = new Torderel.Framework.Windows.Controls.ExtendedGrid();
      this.jobsBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.button2 = new System.Windows.Forms.Button();
      this.button3 = new System.Windows.Forms.Button();
      this.helpButton1 = new Torderel.Framework.Windows.Controls.HelpButton();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mainFormControllerBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.jobsBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.Controls.Add(this.button1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.extendedGrid1, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.button2, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.button3, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.helpButton1, 0, 2);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 15);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 3;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.Size = new System.Drawing.Size(755, 460);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // button1
      // 
      this.button1.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.mainFormControllerBindingSource, "AnalyzeEnabled", true, System.Windows.Forms.DataSourceUpdateMode.Never));
      this.button1.Location = new System.Drawing.Point(0, 0);
      this.button1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(149, 23);
      this.button1.TabIndex = 1;
      this.button1.Text = "Bestand analysieren";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Click += new System.EventHandler(this.BestandAnalysierenClick);
      // 
      // mainFormControllerBindingSource
      // 
      this.mainFormControllerBindingSource.DataSource = typeof(MainFormController);
      // 
      // extendedGrid1
      // 
      this.extendedGrid1.ActiveCell = null;
      this.extendedGrid1.ActiveRow = null;
      this.extendedGrid1.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.None;
      this.extendedGrid1.BodyContextMenuKey = null;
      this.extendedGrid1.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Asynchronous;
      this.tableLayoutPanel1.SetColumnSpan(this.extendedGrid1, 2);
      this.extendedGrid1.CommandBarHost = null;
      this.extendedGrid1.DataSource = this.jobsBindingSource;
      this.extendedGrid1.DefaultSettings = null;
      this.extendedGrid1.DefaultSettingsContextKey = null;
      this.extendedGrid1.DeferredCalculationsEnabled = false;
      this.extendedGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedGrid1.GridSettingsChanged = false;
      this.extendedGrid1.GroupByRowContextMenuKey = null;
      this.extendedGrid1.HeaderContextMenuKey = null;
      this.extendedGrid1.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
      this.extendedGrid1.Key = null;
      this.extendedGrid1.Location = new System.Drawing.Point(0, 28);
      this.extendedGrid1.Margin = new System.Windows.Forms.Padding(0);
      this.extendedGrid1.Name = "extendedGrid1";
      this.extendedGrid1.NoDataPrompt = "Keine Daten vorhanden";
      this.extendedGrid1.OwnerWorkItem = null;
      this.extendedGrid1.PrintTorderelIcon = false;
      this.extendedGrid1.PrintFooter = false;
      this.extendedGrid1.PrintHeader = false;
      this.extendedGrid1.PrintOrientationLandscape = false;
      this.extendedGrid1.ResetColumnCaption = true;
      this.extendedGrid1.SelectedValue = null;
      this.extendedGrid1.SimpleSearchProvider = null;
      this.extendedGrid1.Size = new System.Drawing.Size(675, 399);
      this.extendedGrid1.TabIndex = 2;
      this.extendedGrid1.UniversalLayoutGridSettings = null;
      this.extendedGrid1.UniversalLayoutGridSettingsContext = null;
      this.extendedGrid1.UseCalcManager = false;
      this.extendedGrid1.UseDefaultColors = true;
      this.extendedGrid1.ValueMember = null;
      // 
      // jobsBindingSource
      // 
      this.jobsBindingSource.DataMember = "Jobs";
      this.jobsBindingSource.DataSource = this.mainFormControllerBindingSource;
      // 
      // button2
      // 
      this.button2.Location = new System.Drawing.Point(680, 28);
      this.button2.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(75, 23);
      this.button2.TabIndex = 3;
      this.button2.Text = "Löschen";
      this.button2.UseVisualStyleBackColor = true;
      this.button2.Click += new System.EventHandler(this.BtLoeschenClicked);
      // 
      // button3
      // 
      this.button3.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.button3.Location = new System.Drawing.Point(680, 437);
      this.button3.Margin = new System.Windows.Forms.Padding(5, 10, 0, 0);
      this.button3.Name = "button3";
      this.button3.Size = new System.Drawing.Size(75, 23);
      this.button3.TabIndex = 4;
      this.button3.Text = "Schließen";
      this.button3.UseVisualStyleBackColor = true;
      this.button3.Click += new System.EventHandler(this.button3_Click);
      // 
      // helpButton1
      // 
      this.helpButton1.AccessibleName = "Hilfe";
      this.helpButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.helpButton1.BackColor = System.Drawing.Color.Transparent;
      this.helpButton1.HelpManager = null;
      this.helpButton1.Image = ((System.Drawing.Image)(resources.GetObject("helpButton1.Image")));
      this.helpButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.helpButton1.Location = new System.Drawing.Point(0, 437);
      this.helpButton1.Margin = new System.Windows.Forms.Padding(0);
      this.helpButton1.Name = "helpButton1";
      this.helpButton1.Size = new System.Drawing.Size(24, 23);
      this.helpButton1.TabIndex = 5;
      this.helpButton1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.helpButton1.UseVisualStyleBackColor = false;
      this.helpButton1.Click += new System.EventHandler(this.helpButton1_Click);
      // 
      // MainForm
      // 
      this.AcceptButton = this.button3;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(785, 490);
      this.Controls.Add(this.tableLayoutPanel1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MainForm";
      this.Padding = new System.Windows.Forms.Padding(15);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Tool Ergänzende Steuerformulare - Löschtool";
      this.Load += new System.EventHandler(this.MainFormLoad);
      this.tableLayoutPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.mainFormControllerBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.jobsBindingSource)).EndInit();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Button button1;
    private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGrid1;
    private System.Windows.Forms.Button button2;
    private System.Windows.Forms.Button button3;
    private System.Windows.Forms.BindingSource jobsBindingSource;
    private System.Windows.Forms.BindingSource mainFormControllerBindingSource;
    private Torderel.Framework.Windows.Controls.HelpButton helpButton1;
  }
}
