/*
 * Declares a settable SirensWrapper with per-id string serialization and four asynchronous
 * persistence operations.
 */
using Amt2k.Protocol.Models;
using System.Threading.Tasks;

namespace Amt2k.Core.Services
{
	public interface ISirensService
	{
		SirensWrapper Wrapper { get; set; }

		string GetSerialize (int id);

		Task SaveAsync ();

		Task ReadAsync ();

		Task DeleteAsync ();

		Task UpdateAsync ();
	}
}
