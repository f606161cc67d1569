/*
 * Connection settings a CharsetMap keeps beside its tables: the host it serves.
 */
namespace App.SqlBuilders {
  internal sealed class CharsetOptions {
    private string host;

    public void Clear() {
      host = null;
    }

    public void SetHost(string value) {
      host = value;
    }
  }
}
