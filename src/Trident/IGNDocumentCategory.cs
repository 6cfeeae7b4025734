/*
 * Numbers document categories from zero, with Unknown set apart at 99 outside the sequence.
 */
namespace Trident
{
  /** @name TRIDENT_IGSN_DOCUMENT_CATEGORY */
  public enum IGNDocumentCategory
  {
		CategoryEvent = 0,
		CategoryImportant = 1,
		CategoryCampaign = 2,
		CategoryUpdate = 3,
		CategoryMaintenance = 4,
		CategoryOthers = 5,
		CategoryUnknown = 99
	}
}
