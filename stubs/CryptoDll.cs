// Stand-in for the CryptoDll component, which can't be had. The program makes a CryptoManager and
// calls none of its members.
namespace CryptoDll
{
    public class CryptoManager
    {
    }
}
