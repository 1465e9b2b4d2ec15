/*
 * Declares decoration access: the user's decorations and map decorations as lists, lookup by id,
 * per-type customisability and display checks, unlocking by id, and setting a type's decoration.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IDecorationController
    {
        List<IUserDecoration> UserDecorationList { get; }
        List<IUserMapDecoration> UserMapDecorationList { get; }

        IUserDecoration GetUserDecoration(int decorationId);
        bool IsCustomizable(string type);
        bool IsDecorationDisplayed(int decorationId);
        void UnlockDecoration(int decorationId);
        void SetDecoration(string type, int decorationId);
    }
}
