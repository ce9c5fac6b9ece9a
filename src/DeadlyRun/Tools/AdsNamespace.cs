// AppController imports DeadlyRun.Tools.Ads, whose files stay out of the build until issue #5 (step 4). This
// declaration keeps that import valid until then; step 4 deletes this file.
namespace DeadlyRun.Tools.Ads
{
}
