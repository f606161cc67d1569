/*
 * Connection settings a CharsetMap keeps beside its tables: the host it serves.
 */
namespace App.SqlBuilders {
  internal sealed class CharsetOptions {
    private string host;

    public void U() {
      host = null;
    }

    public void XW(string value) {
      host = value;
    }
  }
}
