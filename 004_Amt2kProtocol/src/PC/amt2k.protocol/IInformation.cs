using System.Threading.Tasks;

namespace Amt2k.Protocol
{
	public interface IInformation<T>
	{
		Task<T> Request();
		Task Update(T protocolModel);
		Task<bool> Save(bool status);
		Task<bool> UpdateSync(T protocolModel, int index);
	}
}
