/*
 * Checks what a designer sees through TypeDescriptor: the builder's browsable properties come in
 * the same order as its Keys, and FirewallType offers a list of suggested values while Server
 * offers none.
 */
using System.ComponentModel;
using System.Data.CData.MySQL;
using System.Linq;
using Xunit;

public class DesignTimeTests {
  [Fact]
  public void PropertiesFollowKeysOrder() {
    var builder = new MySQLConnectionStringBuilder();
    TypeConverter converter = TypeDescriptor.GetConverter(builder);
    Assert.True(converter.GetPropertiesSupported());
    // Only the first Keys.Count properties are compared, so any browsable properties after the
    // keywords are not checked.
    var names = converter.GetProperties(null, builder, new System.Attribute[] { BrowsableAttribute.Yes })
      .Cast<PropertyDescriptor>().Select(p => p.DisplayName).Take(builder.Keys.Count);
    Assert.Equal(builder.Keys.Cast<string>(), names);
  }

  [Fact]
  public void FirewallTypeOffersItsCandidateValues() {
    var builder = new MySQLConnectionStringBuilder();
    PropertyDescriptor property = TypeDescriptor.GetProperties(builder, true)["FirewallType"];
    var context = new Context(builder, property);
    Assert.True(property.Converter.GetStandardValuesSupported(context));
    // Not exclusive means a value outside the list is still accepted.
    Assert.False(property.Converter.GetStandardValuesExclusive(context));
    Assert.Equal(new[] { "NONE", "TUNNEL", "SOCKS4", "SOCKS5" }, property.Converter.GetStandardValues(context).Cast<string>());
    Assert.False(property.Converter.GetStandardValuesSupported(new Context(builder, TypeDescriptor.GetProperties(builder, true)["Server"])));
  }

  /// <summary>
  /// Minimal context that hands the converter the builder and the property being edited; it has no
  /// container and supplies no services.
  /// </summary>
  private sealed class Context : ITypeDescriptorContext {
    public Context(object instance, PropertyDescriptor property) {
      Instance = instance;
      PropertyDescriptor = property;
    }
    public IContainer Container { get { return null; } }
    public object Instance { get; private set; }
    public PropertyDescriptor PropertyDescriptor { get; private set; }
    public void OnComponentChanged() { }
    public bool OnComponentChanging() { return true; }
    public object GetService(System.Type serviceType) { return null; }
  }
}
