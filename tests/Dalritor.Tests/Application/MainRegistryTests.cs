/*
 * Builds the application's StructureMap container from the registry returned by
 * Application.CreateMainRegistry, a non-public static method reached by reflection, adds the
 * product-information service, and checks two things without creating any object. It checks which
 * factories serve IExpressionEditorFactory, and it checks that every configured instance can get
 * all its constructor arguments. CollectUnresolved walks constructors recursively and records a
 * path for each argument nobody supplies. The test passes only when that list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalritor.Core.DataStruct.Services;
using Dalritor.ExpressionEditor.Expressions;
using Dalritor.Wpf.Application;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using StructureMap;
using StructureMap.Pipeline;
using Xunit;

namespace Dalritor.Tests.Application
{
    public class MainRegistryTests
    {
        [Fact]
        public void EveryClassTheMainRegistryNamesGetsEachConstructorArgumentFromTheContainer()
        {
            // As Main joins them: every project's registry, then the product information.
            var registry = (Registry)typeof(Wpf.Application.Application)
                .GetMethod("CreateMainRegistry", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, null);
            registry.For<IProductInfoService>().Use<ProductInfoService>();
            using (var container = new Container(registry))
            {
                // The expression editor wraps Dalritor.Wpf.Controls.ExpressionEditor's editor, registered under the name it asks for.
                Assert.Equal(typeof(DalritorExpressionEditorFactory), container.Model.DefaultTypeFor<IExpressionEditorFactory>());
                Assert.Equal(typeof(ExpressionEditorFactory),
                    container.Model.Find<IExpressionEditorFactory>("oldExpressionEditorFactory").ReturnedType);

                // Nothing is built (WPF views, SQL Server services): the constructors are followed instead.
                var unresolved = new List<string>();
                var followed = new HashSet<Type>();
                // ToList takes a snapshot of the model's instances before the walk starts. These
                // top-level types are not put into followed, so one of them may be walked again
                // when it turns up as an argument.
                foreach (var instance in container.Model.AllInstances.Select(it => it.Instance).OfType<IConfiguredInstance>().ToList())
                    CollectUnresolved(container, instance, instance.PluggedType.Name, followed, unresolved);
                Assert.Empty(unresolved);
            }
        }

        private static void CollectUnresolved(IContainer container, IConfiguredInstance instance, string path,
            ISet<Type> followed, ICollection<string> unresolved)
        {
            // StructureMap builds with the constructor that has the most parameters.
            var constructor = instance.PluggedType.GetConstructors().OrderByDescending(it => it.GetParameters().Length).First();
            foreach (var parameter in constructor.GetParameters())
            {
                var type = parameter.ParameterType;
                // An argument is skipped when the instance sets it explicitly, has a default
                // value, or is a value type, string, array or one of the container-given generic
                // shapes. && binds tighter than ||, so the last test applies only to generic
                // types.
                if (instance.Dependencies.FindByTypeOrName(type, parameter.Name) != null || parameter.HasDefaultValue
                    || type.IsValueType || type == typeof(string) || type.IsArray || type.IsGenericType && GivenByContainer(type.GetGenericTypeDefinition()))
                    continue;
                var argumentPath = path + " > " + parameter.Name;
                // A registered default is followed only if it is a configured instance whose type
                // has not been seen yet. An unregistered concrete class is walked through a fresh
                // ConstructorInstance. An unregistered interface or abstract class is recorded as,
                // for example, "Foo > bar: IBaz".
                if (container.Model.HasDefaultImplementationFor(type))
                {
                    if (container.Model.For(type).Default.Instance is IConfiguredInstance argument && followed.Add(argument.PluggedType))
                        CollectUnresolved(container, argument, argumentPath, followed, unresolved);
                }
                else if (type.IsInterface || type.IsAbstract)
                    unresolved.Add(argumentPath + ": " + type);
                else if (followed.Add(type))
                    CollectUnresolved(container, new ConstructorInstance(type), argumentPath, followed, unresolved);
            }
        }

        // All instances of a type, or a way to get one later.
        private static bool GivenByContainer(Type genericType) =>
            genericType == typeof(IEnumerable<>) || genericType == typeof(IList<>) || genericType == typeof(List<>)
            || genericType == typeof(Func<>) || genericType == typeof(Lazy<>);
    }
}
