/// <summary>
/// Store edition of the build: the free and ApplePay editions lock the paid content.
/// </summary>
public enum ExportType {
    ApplePay,
    GoogleFree,
    GooglePaid,
    AmazonFree,
    AmazonPaid
}
