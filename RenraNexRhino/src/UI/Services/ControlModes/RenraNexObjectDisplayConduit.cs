/*
 * Base for display conduits that keep objects and their control states keyed by object id, with a
 * dirty flag. Remove, Clear and SetDisplayState change the dictionaries and set ShouldRefresh.
 * Refresh runs the subclass's RefreshInternal and then clears the flag.
 */
using System;
using System.Collections.Generic;
using Rhino.Display;
using RenraNex.Projects;
using RenraNex.UI.ViewModels.Services.ControlModes;

namespace RenraNexRhino.UI.Services.ControlModes;

public abstract class RenraNexObjectDisplayConduit<TSFObject> : DisplayConduit where TSFObject : IRenraNexObject
{
	public bool ShouldRefresh { get; set; } = false;
	protected Dictionary<Guid, ControlState> _objectStates = new();
	protected Dictionary<Guid, TSFObject> _objects = new();

	protected abstract void RefreshInternal(bool force);

	public void Refresh(bool force)
	{
		RefreshInternal(force);
		// The flag is cleared only after RefreshInternal has finished.
		ShouldRefresh = false;
	}

	public virtual void Remove(Guid renraNexObjectId)
	{
		_objectStates.Remove(renraNexObjectId);
		_objects.Remove(renraNexObjectId);
		ShouldRefresh = true;
	}

	public virtual void Clear()
	{
		_objects.Clear();
		_objectStates.Clear();
		ShouldRefresh = true;
	}

	public virtual void SetDisplayState(Guid renraNexObjectId, ControlState displayState)
	{
		// The indexer adds a new entry or overwrites an existing one, so repeated calls keep only
		// the latest state.
		_objectStates[renraNexObjectId] = displayState;
		ShouldRefresh = true;
	}
}
