/*
 * Generic contract to fetch a T asynchronously and apply an updated T.
 */
using System.Threading.Tasks;

namespace Amt2k.Protocol
{
	public interface IInformation<T>
	{
		Task<T> Request();
		Task Update(T protocolModel);
	}
}
