/*
 * Carries a remote update as three Item values, left null until set, and a list of byte-array
 * fragments that the constructor creates empty.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
	  public class RemoteUpdateWrapper
	  {
		    public Item TotalFragments{get;set;}
		    public Item LastVersion {get;set;}
		    public Item ObrigatoryVersion {get;set;}
		    public List<byte []> Fragments{get;set;}

		    public RemoteUpdateWrapper ()
		    {
			      Fragments = new List<byte []>();
		    }
	  }
}
