-- The lua bundle's entry, run at boot by LuaBehavManager.RunLua ("require 'Main'").
-- It holds what the C# side calls: LuaData.* (LuaDataManager) and ReloadAll
-- (LuaBehavManager.ReloadLuaScripts). No window carries a UILuaBehavior, so no
-- <UIKeyName> table is defined.

-- The Lua side of the hero's data. The bundle holds no Lua features, so it has no data of its own
-- to init, save, load, refresh or reset.
LuaData = {}

function LuaData.Init()
end

function LuaData.Save()
end

function LuaData.Load()
end

function LuaData.LoadFromServer(jsonData)
end

function LuaData.Refresh()
end

function LuaData.Reset()
end

-- Runs the bundle's scripts again (the loader reads them from the "lua" bundle).
function ReloadAll()
    package.loaded['Main'] = nil
    require 'Main'
end
