/*
 * Registers the model storage, entity-type, trigger and data-structure services as singletons, and
 * provides a helper that compiles a constructor into a fast delegate.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using System;
using System.Reflection;
using System.Text;

namespace Dalritor.Core
{
	public class ModelRegistry : StructureMap.Registry
	{
		public ModelRegistry()
		{
			For<IModelStorage>().Use<DatabaseModelStorage>().Singleton();
			For<IEntityTypeFactory>().Use<EntityTypeFactory>().Singleton();
			For<ITriggerFactory>().Use<TriggerFactory>().Singleton();
			For<ITriggerActionFactory>().Use<TriggerActionFactory>().Singleton();
			For<IDataStructService>().Use<DataStructService>().Singleton();
			For<ITriggersService>().Use<TriggersService>().Singleton();
		}
	}

#pragma warning disable
	public static class ObjectActivatorInstance
	{
		/// <summary>
		/// Builds an expression tree that calls ctor with values taken from an object array, then
		/// compiles it. For a constructor (string, int), the delegate runs new T((string)args[0],
		/// (int)args[1]). Each call compiles a new delegate.
		/// </summary>
		public static ObjectActivator<T> GetActivator<T>(ConstructorInfo ctor) 
		{
			var paramsInfo = ctor.GetParameters();
			var param = System.Linq.Expressions.Expression.Parameter(typeof (object[]), "args");
			var argsExp = new System.Linq.Expressions.Expression[paramsInfo.Length];
			for (int i = 0; i < paramsInfo.Length; i++)
			{
				System.Linq.Expressions.Expression index = System.Linq.Expressions.Expression.Constant(i);
				var paramType    = paramsInfo[i].ParameterType;
				// Convert casts reference types and unboxes value types, so an argument of the
				// wrong type throws InvalidCastException at call time.
				System.Linq.Expressions.Expression paramAccessorExp = System.Linq.Expressions.Expression.ArrayIndex(param, index); var paramCastExp     = System.Linq.Expressions.Expression.Convert(paramAccessorExp, paramType);
				argsExp[i] = paramCastExp;
			}
			var newExp    = System.Linq.Expressions.Expression.New(ctor, argsExp);
			// The delegate type must take a single object[] parameter to match param.
			var lambda    = System.Linq.Expressions.Expression.Lambda(typeof (ObjectActivator<T>), newExp, param);
			var compiled  = (ObjectActivator<T>) lambda.Compile();
			return compiled;
		}
	}
#pragma warning restore
}
