/*
 * Design-time support of MySQLConnectionStringBuilder in a PropertyGrid: the properties in the
 * builder's own Keys order, candidate-value lists, and folder and file pickers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.CData.MySQL;
using System.Drawing.Design;
using System.Windows.Forms;

namespace App.SqlBuilders {
  /// <summary>
  /// Lists the builder's properties in the fixed order of its Keys (matched by DisplayName), not
  /// alphabetically; properties outside Keys follow.
  /// </summary>
  internal sealed class MySQLConnectionStringBuilderPropertySorter : TypeConverter {
    public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
      return true;
    }

    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes, true);
      List<string> order = new List<string>();
      foreach (string key in ((MySQLConnectionStringBuilder)value).Keys) {
        foreach (PropertyDescriptor property in properties) {
          if (property.DisplayName == key) {
            order.Add(property.Name);
          }
        }
      }
      return properties.Sort(order.ToArray());
    }
  }

  /// <summary>
  /// Offers the values of the property's CandidateValue attribute; other text is still allowed.
  /// </summary>
  internal sealed class MySQLConnectionStringBuilderConverter : StringConverter {
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
      return GetCandidates(context) != null;
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
      return new StandardValuesCollection(GetCandidates(context));
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
      return false;
    }

    private static string[] GetCandidates(ITypeDescriptorContext context) {
      if (context == null || context.PropertyDescriptor == null) {
        return null;
      }
      CandidateValueAttribute candidates = (CandidateValueAttribute)context.PropertyDescriptor.Attributes[typeof(CandidateValueAttribute)];
      return candidates == null ? null : candidates.Values.Split(',');
    }
  }

  /// <summary>
  /// The accepted values of an option, comma-separated, such as "NONE,TUNNEL,SOCKS4,SOCKS5".
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  internal sealed class CandidateValueAttribute : Attribute {
    public readonly string Values;

    public CandidateValueAttribute(string values) {
      Values = values;
    }
  }

  /// <summary>
  /// Marks the options shown first when connecting; nothing reads it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  internal sealed class MyBrowsableAttribute : Attribute {
  }

  /// <summary>
  /// Picks a folder in a FolderBrowserDialog that starts at the current value.
  /// </summary>
  internal sealed class FolderSelector : UITypeEditor {
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
      using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
        dialog.SelectedPath = value as string;
        return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : value;
      }
    }
  }

  /// <summary>
  /// Picks a file in an OpenFileDialog that starts at the current value.
  /// </summary>
  internal sealed class FileSelector : UITypeEditor {
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
      using (OpenFileDialog dialog = new OpenFileDialog()) {
        dialog.FileName = value as string;
        dialog.CheckFileExists = false;
        return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : value;
      }
    }
  }
}
