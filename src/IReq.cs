/*
 * Contract for requests that build their parameters as a string-to-string dictionary.
 */
using System;
using System.Collections.Generic;

	public interface IReq
	{
		Dictionary<String,String> Create();

	}
