/*
 * Provides fluent configuration for a property added to the target schema. The caller picks how
 * its value is made, either a fixed default or a function of one to three existing properties, and
 * may set tags; CreateAdapter then turns the stored settings into a NewDataPropertyDataAdapter.
 * The interface methods return the object for chaining, and the public void overloads let code
 * holding the concrete class run the same logic without chaining.
 */
using System;
using System.Collections.Generic;

namespace JalneRel
{
    public class NewDataPropertyConfiguration<TTargetType> : DataPropertyConfiguration, INewDataPropertyConfiguration<TTargetType>, INewDataPropertyWithTagConfiguration<TTargetType>, INewDataPropertyWithValueConfiguration<TTargetType>
    {
        #region PUBLIC METHODS

        public NewDataPropertyConfiguration(string targetName)
        {
            _targetName = targetName;
        }

        #endregion

        #region IMPLEMENTS

        /// <summary>
        /// Each value method overwrites _constructor and _dependencies, so only the last call takes
        /// effect.
        /// </summary>
        INewDataPropertyWithValueConfiguration<TTargetType> INewDataPropertyConfiguration<TTargetType>.WithDefaultValue(TTargetType defaultValue)
        {
            // The closure returns the same captured object every time, so a reference-type default
            // is shared by every use.
            _constructor = c => defaultValue;
            // There are no dependencies, since the value reads nothing from the context.
            _dependencies = new ISchemaPropertyReference[0];
            return this;
        }

        INewDataPropertyWithValueConfiguration<TTargetType> INewDataPropertyConfiguration<TTargetType>.WithConstructedValue<TProp1>(SchemaPropertyReference<TProp1> property1, Func<TProp1, TTargetType> constructor)
        {
            // Null references or functions are rejected when configured rather than when the
            // adapter builds the value.
            if (property1 == null)
                throw new ArgumentNullException("property1");

            if (constructor == null)
                throw new ArgumentNullException("constructor");

            // Reads property1 from the adapter context when the value is built, not when it is
            // configured.
            _constructor = c => constructor(c.GetValue(property1));
            // Listing the references tells the adapter which properties this value depends on.
            _dependencies = new ISchemaPropertyReference[] {property1};
            return this;
        }

        INewDataPropertyWithValueConfiguration<TTargetType> INewDataPropertyConfiguration<TTargetType>.WithConstructedValue<TProp1, TProp2>(SchemaPropertyReference<TProp1> property1, SchemaPropertyReference<TProp2> property2, Func<TProp1, TProp2, TTargetType> constructor)
        {
            if (property1 == null)
                throw new ArgumentNullException("property1");

            if (property2 == null)
                throw new ArgumentNullException("property2");

            if (constructor == null)
                throw new ArgumentNullException("constructor");

            _constructor = c => constructor(c.GetValue(property1), c.GetValue(property2));
            _dependencies = new ISchemaPropertyReference[] { property1, property2 };
            return this;
        }

        INewDataPropertyWithValueConfiguration<TTargetType> INewDataPropertyConfiguration<TTargetType>.WithConstructedValue<TProp1, TProp2, TProp3>(SchemaPropertyReference<TProp1> property1, SchemaPropertyReference<TProp2> property2, SchemaPropertyReference<TProp3> property3, Func<TProp1, TProp2, TProp3, TTargetType> constructor)
        {
            if (property1 == null)
                throw new ArgumentNullException("property1");

            if (property2 == null)
                throw new ArgumentNullException("property2");

            if (property3 == null)
                throw new ArgumentNullException("property3");

            if (constructor == null)
                throw new ArgumentNullException("constructor");

            _constructor = c => constructor(c.GetValue(property1), c.GetValue(property2), c.GetValue(property3));
            _dependencies = new ISchemaPropertyReference[] {property1, property2, property3};
            return this;
        }

        /// <summary>
        /// Tags can be set before or after the value; if they are never set,
        /// default(SchemaPropertyTags) is used.
        /// </summary>
        public INewDataPropertyWithTagConfiguration<TTargetType> WithTags(SchemaPropertyTags tags)
        {
            _tags = tags;
            return this;
        }

        #endregion

        #region OVERRIDES

        protected override IDataPropertyAdapter CreateAdapter()
        {
            // Creating the adapter before any value method has been called fails with a
            // DataSchemaException naming the property.
            if(_constructor == null)
                throw new DataSchemaException("New property \"" + _targetName + "\" not fully defined.", null);

            // The new property is always a Target reference of type TTargetType under the
            // configured name.
            var targetProp = new SchemaPropertyReference<TTargetType>(_targetName, DataAdapterValueType.Target);
            return new NewDataPropertyDataAdapter<TTargetType>(targetProp.ToSchemaPropertyInfo().WithTags(_tags), _constructor, _dependencies);
        }

        #endregion

        #region PRIVATE MEMBERS

        private string _targetName;
        /// <summary>
        /// Builds the value from the adapter context; it stays null until a value method runs.
        /// </summary>
        private Func<DataAdapterContext, TTargetType> _constructor;
        private IEnumerable<ISchemaPropertyReference> _dependencies;
        private SchemaPropertyTags _tags;

        #endregion

        #region EXPLICIT MEMBERS

        /// <summary>
        /// This is reached only through the with-value interface, and it returns nothing, so tags
        /// are the last step in that chain.
        /// </summary>
        void INewDataPropertyWithValueConfiguration<TTargetType>.WithTags(SchemaPropertyTags tags)
        {
            WithTags(tags);
        }

        /// <summary>
        /// The default parameter lets callers write WithDefaultValue() to use default(TTargetType).
        /// </summary>
        public void WithDefaultValue(TTargetType defaultValue = default(TTargetType))
        {
            ((INewDataPropertyConfiguration<TTargetType>)this).WithDefaultValue(defaultValue);
        }

        public void WithConstructedValue<TProp1>(SchemaPropertyReference<TProp1> property1, Func<TProp1, TTargetType> constructor)
        {
            ((INewDataPropertyConfiguration<TTargetType>)this).WithConstructedValue(property1, constructor);
        }

        public void WithConstructedValue<TProp1, TProp2>(SchemaPropertyReference<TProp1> property1, SchemaPropertyReference<TProp2> property2, Func<TProp1, TProp2, TTargetType> constructor)
        {
            ((INewDataPropertyConfiguration<TTargetType>)this).WithConstructedValue(property1, property2, constructor);
        }

        public void WithConstructedValue<TProp1, TProp2, TProp3>(SchemaPropertyReference<TProp1> property1, SchemaPropertyReference<TProp2> property2, SchemaPropertyReference<TProp3> property3, Func<TProp1, TProp2, TProp3, TTargetType> constructor)
        {
            ((INewDataPropertyConfiguration<TTargetType>)this).WithConstructedValue(property1, property2, property3, constructor);
        }

        #endregion
    }
}
