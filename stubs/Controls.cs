/*
 * Stand-in for the framework's Windows controls: the help button and the grouping grid, built on
 * Button and DataGridView. The grid shows the items of its DataSource with a column per browsable
 * property, an optional checkbox per row, nested group rows and sorting inside each group.
 * Designer-set properties that the stand-in does not use are plain properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
  public class HelpButton : Button
  {
    public object HelpManager { get; set; }
  }

  public enum AlphaNumericComparisonMode
  {
    None
  }

  public enum CalcFrequency
  {
    Asynchronous
  }

  /// <summary>A data row (BindedObject set) or a group row (Rows holds what it groups).</summary>
  public sealed class ExtendedGridRow
  {
    private bool expanded = true;

    internal ExtendedGridRow(DataGridViewRow gridRow, object bindedObject)
    {
      GridRow = gridRow;
      BindedObject = bindedObject;
      gridRow.Tag = this;
    }

    internal DataGridViewRow GridRow { get; }

    public object BindedObject { get; }

    public List<ExtendedGridRow> Rows { get; } = new List<ExtendedGridRow>();

    /// <summary>Shows or hides the rows of the group, and theirs as far as they are expanded.</summary>
    public bool Expanded
    {
      get { return expanded; }
      set
      {
        expanded = value;
        Show(Rows, value);
      }
    }

    private static void Show(List<ExtendedGridRow> rows, bool visible)
    {
      foreach (var row in rows)
      {
        row.GridRow.Visible = visible;
        Show(row.Rows, visible && row.expanded);
      }
    }
  }

  public sealed class CheckedData
  {
    internal CheckedData(List<ExtendedGridRow> rows)
    {
      Rows = rows;
    }

    public List<ExtendedGridRow> Rows { get; }
  }

  public class ExtendedGrid : DataGridView
  {
    private readonly List<string> groupedColumns = new List<string>();
    private readonly List<string> sortedColumns = new List<string>();
    private readonly List<ExtendedGridRow> toplevelRows = new List<ExtendedGridRow>();
    private object dataSource;
    private bool showCheckBoxColumn;

    public ExtendedGrid()
    {
      AllowUserToAddRows = false;
      AllowUserToDeleteRows = false;
      RowHeadersVisible = false;
      AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
      // A checkbox counts as soon as it is clicked, not only when its cell is left.
      CurrentCellDirtyStateChanged += (s, e) => CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>The grid builds its rows itself and rebuilds them when a binding list reports a change.</summary>
    public new object DataSource
    {
      get { return dataSource; }
      set
      {
        if (dataSource is IBindingList old) old.ListChanged -= OnListChanged;
        dataSource = value;
        if (value is IBindingList list) list.ListChanged += OnListChanged;
        Rebuild();
      }
    }

    public bool ShowCheckBoxColumn
    {
      get { return showCheckBoxColumn; }
      set
      {
        showCheckBoxColumn = value;
        Rebuild();
      }
    }

    public CheckedData CheckedData => new CheckedData(Rows.Cast<DataGridViewRow>()
      .Where(r => ShowCheckBoxColumn && true.Equals(r.Cells[0].Value))
      .Select(r => (ExtendedGridRow)r.Tag).Where(r => r.BindedObject != null).ToList());

    public List<string> GroupedColumns(int band)
    {
      return new List<string>(groupedColumns);
    }

    public void AddGroupByColumns(int band, params string[] columns)
    {
      groupedColumns.AddRange(columns);
      Rebuild();
    }

    public void RemoveAllGroupByColumns(int band)
    {
      groupedColumns.Clear();
      Rebuild();
    }

    public void AddSortedColumns(int band, params string[] columns)
    {
      sortedColumns.AddRange(columns);
      Rebuild();
    }

    public List<ExtendedGridRow> GetToplevelRows()
    {
      return new List<ExtendedGridRow>(toplevelRows);
    }

    private void OnListChanged(object sender, ListChangedEventArgs e)
    {
      Rebuild();
    }

    private void Rebuild()
    {
      Rows.Clear();
      Columns.Clear();
      toplevelRows.Clear();
      if (dataSource == null) return;
      var list = dataSource is BindingSource source ? source.List : ListBindingHelper.GetList(dataSource);
      var itemType = ListBindingHelper.GetListItemType(list);
      // While a list member is null, Mono's BindingSource holds a list of the member's own type.
      if (typeof(IList).IsAssignableFrom(itemType) && itemType.IsGenericType) itemType = itemType.GetGenericArguments()[0];
      var properties = TypeDescriptor.GetProperties(itemType).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).ToList();
      if (ShowCheckBoxColumn) Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "" });
      foreach (var property in properties)
        Columns.Add(new DataGridViewTextBoxColumn { Name = property.Name, HeaderText = property.DisplayName, ReadOnly = true });
      AddRows(toplevelRows, ((IEnumerable)list).Cast<object>(), 0, properties);
    }

    private void AddRows(List<ExtendedGridRow> rows, IEnumerable<object> items, int level, List<PropertyDescriptor> properties)
    {
      var offset = ShowCheckBoxColumn ? 1 : 0;
      if (level < groupedColumns.Count)
      {
        var property = properties.Single(p => p.Name == groupedColumns[level]);
        foreach (var group in items.GroupBy(property.GetValue).OrderBy(g => g.Key))
        {
          var gridRow = Rows[Rows.Add()];
          gridRow.Cells[offset].Value = $"{new string(' ', 4 * level)}{property.DisplayName}: {group.Key} ({group.Count()})";
          gridRow.DefaultCellStyle.Font = new Font(Font, FontStyle.Bold);
          gridRow.DefaultCellStyle.BackColor = SystemColors.ControlLight;
          if (offset == 1) gridRow.Cells[0].ReadOnly = true;
          var row = new ExtendedGridRow(gridRow, null);
          rows.Add(row);
          AddRows(row.Rows, group, level + 1, properties);
        }

        return;
      }

      var sorted = items.OrderBy(i => 0);
      foreach (var column in sortedColumns)
      {
        var property = properties.Single(p => p.Name == column);
        sorted = sorted.ThenBy(property.GetValue);
      }

      foreach (var item in sorted)
      {
        var gridRow = Rows[Rows.Add()];
        if (offset == 1) gridRow.Cells[0].Value = false;
        for (var i = 0; i < properties.Count; i++) gridRow.Cells[i + offset].Value = properties[i].GetValue(item);
        rows.Add(new ExtendedGridRow(gridRow, item));
      }
    }

    public object ActiveCell { get; set; }

    public object ActiveRow { get; set; }

    public AlphaNumericComparisonMode AlphaNumericComparisonMode { get; set; }

    public string BodyContextMenuKey { get; set; }

    public CalcFrequency CalcFrequency { get; set; }

    public object CommandBarHost { get; set; }

    public object DefaultSettings { get; set; }

    public string DefaultSettingsContextKey { get; set; }

    public bool DeferredCalculationsEnabled { get; set; }

    public bool GridSettingsChanged { get; set; }

    public string GroupByRowContextMenuKey { get; set; }

    public string HeaderContextMenuKey { get; set; }

    public string InputDataPrompt { get; set; }

    public string Key { get; set; }

    public string NoDataPrompt { get; set; }

    public object OwnerWorkItem { get; set; }

    public bool PrintTorderelIcon { get; set; }

    public bool PrintFooter { get; set; }

    public bool PrintHeader { get; set; }

    public bool PrintOrientationLandscape { get; set; }

    public bool ResetColumnCaption { get; set; }

    public object SelectedValue { get; set; }

    public object SimpleSearchProvider { get; set; }

    public object UniversalLayoutGridSettings { get; set; }

    public object UniversalLayoutGridSettingsContext { get; set; }

    public bool UseCalcManager { get; set; }

    public bool UseDefaultColors { get; set; }

    public string ValueMember { get; set; }
  }
}
