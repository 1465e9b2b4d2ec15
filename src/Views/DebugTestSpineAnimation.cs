/*
 * Test harness: Start hands RegisterDatabase a callback that, on success, builds a UserService
 * over the database and a CharacterController from it, the inspector's CacheManager and UIConfig.
 * On quit it saves user data and closes the database in the same way the game does.
 */
using System;
using LORVAFEN;
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;

public class DebugTestSpineAnimation : MonoBehaviour
{
    public LORVAFEN.UI.UIConfig UIConfig;

    public Transform CharacterRoot;

    private LORVAFEN.Controllers.CharacterController CharacterController { get; set; }

    private LORVAFEN.Service.TMTSQLiteDatabaseService _sqliteDatabaseService;
    private LORVAFEN.Service.UserService _userService;
    public CacheManager CacheManagerSource;
    /// <summary>
    /// Exposes the inspector-assigned CacheManager through its interface for the
    /// CharacterController.
    /// </summary>
    public ICacheManager CacheManager
    {
        get
        {
            return CacheManagerSource;
        }
    }
    private void RegisterDatabase(Action<bool> cb)
    {
        _sqliteDatabaseService = new LORVAFEN.Service.TMTSQLiteDatabaseService();

        _sqliteDatabaseService.Connected += () =>
        {
        };

        // Opens the same two data files the game uses.
        _sqliteDatabaseService.Init("user.gamedata", "app.gamedata");
    }

    public void OnApplicationQuit()
    {
        // User data is saved before the database is committed and disconnected; each step is
        // skipped for whatever was never created.
        if (_userService != null)
        {
            _userService.UpdateSignOut(true);
            _userService.CommitSave();
        }

        if (_sqliteDatabaseService != null)
        {
            _sqliteDatabaseService.Commit();
            _sqliteDatabaseService.Disconnect();
        }
    }

    public void Start()
    {
        RegisterDatabase(successdb =>
        {
            if (successdb)
            {
                _userService = new LORVAFEN.Service.UserService();
                _userService.Init(_sqliteDatabaseService);
                CharacterController = new LORVAFEN.Controllers.CharacterController(_userService, CacheManager, UIConfig);
                UnityEngine.Debug.LogWarning("Load db success");
            }
            else
            {
                UnityEngine.Debug.LogError("Load db fail");
            }
        });
    }

    public void OnLoadCaretaker(InputField inputField)
    {
    }
}
