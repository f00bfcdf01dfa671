namespace CalroVex.Utils.PropertyHandling
{
  /// <summary>
  /// Definition of a callback that an {@link
  /// ObjectConditionAssociationTypeConverter} will call to ask the host app for a new set
  /// of dynamic properties.
  /// </summary>
  public delegate void DynamicAttributesProvider(PropertyDescriptionAttributes propertyAttributes);
}
