/*
 * Declares one lookup that returns the list of script slides for a script id.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
	public interface IScriptService
	{
        List<ScriptSlide> GetScript(int scriptId);
    }
}
