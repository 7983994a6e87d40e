/*
 * Sets up the motherboard picture's temperature-input toggle buttons for several AMD board
 * layouts, with one private method per layout. Each method walks the buttons it uses in a fixed
 * order. For each one it asks RetrieveTemperatureTitle for the title of a running index, then
 * stores that index, the button's TemperatureInputPositions value, its ECControlStatus and its
 * enabled state. It then shows the buttons it uses, hides unused ones with Visibility.Hidden, and
 * places every button with a (Left, Top, Right, Bottom) Thickness margin, some chosen from
 * MotherboardLayoutComponentPositions arguments. The methods share only the toggle-button fields,
 * so anything a method does not assign keeps the value an earlier call left.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ThermalConsole.Utilities.Temperature;

namespace ThermalConsole.Features.CustomUserControls
{
  /// <summary>
  /// TemperaturePositionUserControl.xaml 的互動邏輯
  /// </summary>
  public partial class TemperaturePositionUserControl : UserControl
  {
    /// <summary>
    /// Change temperature position4 AMD temperature input count6 ATX4 m.GID4XXX06XX.
    /// </summary>
    /// <param name="pchMotherboardLayoutPosition">Position of the PCH motherboard layout.</param>
    /// <param name="vrmMotherboardLayoutPosition">Position of the VRM motherboard layout.</param>
    private void ChangePosition4AmdTemperatureInputCount6ATX4MGID4XXX06XX(
      MotherboardLayoutComponentPositions pchMotherboardLayoutPosition,
      MotherboardLayoutComponentPositions vrmMotherboardLayoutPosition)
    {
      // The six inputs are numbered 0 to 5 in the order the blocks below run: system 1, system 2,
      // cpu, pcie X16, vrm, pch. The counter starts at zero on every call, so no index carries
      // over from a layout applied earlier.
      int iTemperatureInputIndex = 0;
      string sTemperatureTitle = string.Empty;

      // system 1
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      // The title is fetched for the index before it is incremented, so a button's
      // TemperatureTitle and TemperatureInputIndex always describe the same input.
      this.system1ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      // Post-increment stores the current value and then advances the counter. System 1 gets 0 and
      // the counter moves to 1 for system 2. Reordering these blocks renumbers every button that
      // follows.
      this.system1ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.system1ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.System_1;
      // No input in this layout is flagged for EC control, and all six are enabled
      // unconditionally. In the count-9 layout, by contrast, the enabled state follows
      // bEnableIt8686.
      this.system1ToggleButton.ECControlStatus = false;
      this.system1ToggleButton.IsEnabled = true;

      // system 2
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.system2ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.system2ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.system2ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.System_2;
      this.system2ToggleButton.ECControlStatus = false;
      this.system2ToggleButton.IsEnabled = true;

      // cpu
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.cpuToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.cpuToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.cpuToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.Processor;
      this.cpuToggleButton.ECControlStatus = false;
      this.cpuToggleButton.IsEnabled = true;

      // pcie X16
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.pcieX16ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.pcieX16ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.pcieX16ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.PCIEX16_1;
      this.pcieX16ToggleButton.ECControlStatus = false;
      this.pcieX16ToggleButton.IsEnabled = true;

      // vrm
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      // VRM and pch still receive titles and indices 4 and 5 when their layout position is Unknown
      // and the buttons end up hidden. The numbering therefore does not depend on which buttons
      // are shown.
      this.vrmToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.vrmToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.vrmToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.VRM;
      this.vrmToggleButton.ECControlStatus = false;
      this.vrmToggleButton.IsEnabled = true;

      // pch
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.pchToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.pchToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.pchToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.PCH;
      this.pchToggleButton.ECControlStatus = false;
      this.pchToggleButton.IsEnabled = true;

      // system 1
      if (this.system1ToggleButton.Visibility != Visibility.Visible)
      {
        // The assignment runs only when the value differs, so a button that is already visible is
        // left untouched.
        this.system1ToggleButton.Visibility = Visibility.Visible;
      }

      // system 2
      if (this.system2ToggleButton.Visibility != Visibility.Visible)
      {
        this.system2ToggleButton.Visibility = Visibility.Visible;
      }

      // cpu
      if (this.cpuToggleButton.Visibility != Visibility.Visible)
      {
        this.cpuToggleButton.Visibility = Visibility.Visible;
      }

      // pcie X16
      if (this.pcieX16ToggleButton.Visibility != Visibility.Visible)
      {
        this.pcieX16ToggleButton.Visibility = Visibility.Visible;
      }

      // vrm
      if (vrmMotherboardLayoutPosition !=
          MotherboardLayoutComponentPositions.Unknown)
      {
        if (this.vrmToggleButton.Visibility != Visibility.Visible)
        {
          this.vrmToggleButton.Visibility = Visibility.Visible;
        }
      }
      else
      {

        // An Unknown VRM position hides the button with Hidden rather than Collapsed, and in WPF a
        // Hidden element still takes its layout space. Its margin is still set by the switch
        // further down.
        if (this.vrmToggleButton.Visibility != Visibility.Hidden)
        {
          this.vrmToggleButton.Visibility = Visibility.Hidden;
        }
      }

      // pch
      if (pchMotherboardLayoutPosition !=
          MotherboardLayoutComponentPositions.Unknown)
      {
        if (this.pchToggleButton.Visibility != Visibility.Visible)
        {
          this.pchToggleButton.Visibility = Visibility.Visible;
        }
      }
      else
      {

        if (this.pchToggleButton.Visibility != Visibility.Hidden)
        {
          this.pchToggleButton.Visibility = Visibility.Hidden;
        }
      }

      // ec 1
      this.ec1ToggleButton.ECControlStatus = false;
      // The EC buttons and the second PCIe x16 button get no title or index in this layout. They
      // are cleared of EC control, disabled, and then hidden just below.
      this.ec1ToggleButton.IsEnabled = false;

      // pcie second X16
      this.pcie2ndX16ToggleButton.ECControlStatus = false;
      this.pcie2ndX16ToggleButton.IsEnabled = false;

      // ec 2
      this.ec2ToggleButton.ECControlStatus = false;
      this.ec2ToggleButton.IsEnabled = false;

      // A button is switched to Hidden only when it is currently Visible. One that is already
      // Collapsed stays Collapsed.
      if (this.ec1ToggleButton.Visibility == Visibility.Visible)
      {
        this.ec1ToggleButton.Visibility = Visibility.Hidden;
      }

      if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible)
      {
        this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
      }

      if (this.ec2ToggleButton.Visibility == Visibility.Visible)
      {
        this.ec2ToggleButton.Visibility = Visibility.Hidden;
      }

      // Here the VGA button goes through HideButton4VGA, whereas the count-9 layout places it with
      // ChangePosition4VGA, bEnableIt8686 and a margin.
      this.HideButton4VGA();

      // (Left, Top, Right, Bottom)

      // system 1
      this.system1ToggleButton.Margin = new Thickness(15, 312, 209, 18);

      // cpu
      this.cpuToggleButton.Margin = new Thickness(153, 90, 71, 240);

      // pcie X16
      this.pcieX16ToggleButton.Margin = new Thickness(97, 204, 127, 126);

      // vrm
      switch (vrmMotherboardLayoutPosition)
      {
        // In FrontOfCPU, Left 153 plus Right 71 is 224 and Top 24 plus Bottom 306 is 330, the same
        // sums as the cpu margin (153, 90, 71, 240). The VRM button thus sits in the cpu button's
        // column, 66 units higher.
        case MotherboardLayoutComponentPositions.FrontOfCPU:
          this.vrmToggleButton.Margin = new Thickness(153, 24, 71, 306);
          break;
        case MotherboardLayoutComponentPositions.RightSideOfCPU:
        // RightSideOfCPU, Unknown and any unlisted value share this margin. With Unknown the
        // button is hidden, so this margin only shows for known positions.
        default:
          this.vrmToggleButton.Margin = new Thickness(58, 90, 166, 240);
          break;
      }

      // pch
      this.pchToggleButton.Margin = new Thickness(191, 247, 49, 83);

      // system 2
      this.system2ToggleButton.Margin = new Thickness(209, 312, 11, 18);

      // ec 1
      this.ec1ToggleButton.Margin = new Thickness(0, 0, 0, 0);

      // pcie second X16
      this.pcie2ndX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);

      // ec 2
      this.ec2ToggleButton.Margin = new Thickness(0, 0, 0, 0);
    }

    /// <summary>
    /// Change temperature position4 AMD temperature input count9 ATX4 m.GID9XXX09XX.
    /// </summary>
    /// <param name="bEnableIt8686">true - means EC will control 4 fans, false - means EC will not control fan.</param>
    /// <param name="pchMotherboardLayoutPosition">Position of the PCH motherboard layout.</param>
    /// <param name="vrmMotherboardLayoutPosition">Position of the VRM motherboard layout.</param>
    /// <param name="ec1MotherboardLayoutPosition">Position of the ec1 motherboard layout.</param>
    /// <param name="ec2MotherboardLayoutPosition">Position of the ec2 motherboard layout.</param>
    private void ChangePosition4AmdTemperatureInputCount9ATX4MGID9XXX09XX(
      bool bEnableIt8686,
      MotherboardLayoutComponentPositions pchMotherboardLayoutPosition,
      MotherboardLayoutComponentPositions vrmMotherboardLayoutPosition,
      MotherboardLayoutComponentPositions ec1MotherboardLayoutPosition,
      MotherboardLayoutComponentPositions ec2MotherboardLayoutPosition)
    {
      // Nine inputs are numbered in this order: system 1, pch, cpu, pcie X16, vrm, ec 1, pcie
      // second X16, the optional ec 2, and system 2. The first six have ECControlStatus false and
      // are enabled when bEnableIt8686 is true. The last three have it true and are enabled when
      // it is false, so the two groups are never enabled at the same time.
      int iTemperatureInputIndex = 0;
      string sTemperatureTitle = string.Empty;

      // system 1
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.system1ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.system1ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.system1ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.System_1;
      this.system1ToggleButton.ECControlStatus = false;
      // With bEnableIt8686 false, every button from system 1 to ec 1 is disabled. Only the
      // EC-flagged buttons further down remain usable.
      this.system1ToggleButton.IsEnabled = bEnableIt8686;

      // pch
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.pchToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.pchToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.pchToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.PCH;
      this.pchToggleButton.ECControlStatus = false;
      this.pchToggleButton.IsEnabled = bEnableIt8686;

      // cpu
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.cpuToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.cpuToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.cpuToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.Processor;
      this.cpuToggleButton.ECControlStatus = false;
      this.cpuToggleButton.IsEnabled = bEnableIt8686;

      // pcie X16
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.pcieX16ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.pcieX16ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.pcieX16ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.PCIEX16_1;
      this.pcieX16ToggleButton.ECControlStatus = false;
      this.pcieX16ToggleButton.IsEnabled = bEnableIt8686;

      // vrm
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.vrmToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.vrmToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.vrmToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.VRM;
      this.vrmToggleButton.ECControlStatus = false;
      this.vrmToggleButton.IsEnabled = bEnableIt8686;

      // ec 1
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.ec1ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      // Ec 1 takes index 5 and is set up like the non-EC inputs above it, with ECControlStatus
      // false and enabled by bEnableIt8686.
      this.ec1ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.ec1ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.EC_1;
      this.ec1ToggleButton.ECControlStatus = false;
      this.ec1ToggleButton.IsEnabled = bEnableIt8686;

      // pcie second X16
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.pcie2ndX16ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      // Pcie second X16 takes index 6 and is the first button in this method flagged for EC
      // control.
      this.pcie2ndX16ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.pcie2ndX16ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.PCIEX16_2;

      // pcie second X16 should be sent to ec2 for temperature input
      // because the 2nd x16 pcie slot does not have temperature input on mb
      this.pcie2ndX16ToggleButton.ECControlStatus = true;
      // Enabled is the inverse of bEnableIt8686, so this button is usable only while the six
      // non-EC buttons are disabled.
      this.pcie2ndX16ToggleButton.IsEnabled = !bEnableIt8686;

      // When ec 2 has no layout position, it gets no title or index, and its ECControlStatus and
      // IsEnabled keep whatever an earlier call left. The button is then hidden further down.
      if (ec2MotherboardLayoutPosition !=
          MotherboardLayoutComponentPositions.Unknown)
      {
        // ec 2
        RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
        this.ec2ToggleButton.TemperatureTitle =
          sTemperatureTitle;
        // When ec 2 is present it takes index 7.
        this.ec2ToggleButton.TemperatureInputIndex =
          iTemperatureInputIndex++;
        this.ec2ToggleButton.TemperatureInputPosition =
          TemperatureInputPositions.EC_2;
        this.ec2ToggleButton.ECControlStatus = true;
        this.ec2ToggleButton.IsEnabled = !bEnableIt8686;
      }

      // system 2
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.system2ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      // System 2 takes whatever the counter holds after the optional ec 2 block. That is 8 when ec
      // 2 has a known position and 7 when it is Unknown, so its index shifts by one between those
      // boards.
      this.system2ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.system2ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.System_2;
      this.system2ToggleButton.ECControlStatus = true;
      // Like pcie second X16 and ec 2, system 2 is EC-flagged and enabled only when bEnableIt8686
      // is false.
      this.system2ToggleButton.IsEnabled = !bEnableIt8686;

      // vga
      this.ChangePosition4VGA(
        bEnableIt8686,
        new Thickness(97, 171, 127, 159));

      // system 1
      if (this.system1ToggleButton.Visibility != Visibility.Visible)
      {
        // In this layout, VRM, ec 1 and pcie second X16 are shown unconditionally, whatever their
        // layout position. Only pch and ec 2 are hidden on Unknown.
        this.system1ToggleButton.Visibility = Visibility.Visible;
      }

      // pch
      if (pchMotherboardLayoutPosition !=
          MotherboardLayoutComponentPositions.Unknown)
      {
        if (this.pchToggleButton.Visibility != Visibility.Visible)
        {
          this.pchToggleButton.Visibility = Visibility.Visible;
        }
      }
      else
      {

        // An Unknown pch is hidden but keeps index 1, so the indices of cpu and later buttons do
        // not move.
        if (this.pchToggleButton.Visibility != Visibility.Hidden)
        {
          this.pchToggleButton.Visibility = Visibility.Hidden;
        }
      }

      // cpu
      if (this.cpuToggleButton.Visibility != Visibility.Visible)
      {
        this.cpuToggleButton.Visibility = Visibility.Visible;
      }

      // pcie X16
      if (this.pcieX16ToggleButton.Visibility != Visibility.Visible)
      {
        this.pcieX16ToggleButton.Visibility = Visibility.Visible;
      }

      // vrm
      if (this.vrmToggleButton.Visibility != Visibility.Visible)
      {
        this.vrmToggleButton.Visibility = Visibility.Visible;
      }

      // ec 1
      if (this.ec1ToggleButton.Visibility != Visibility.Visible)
      {
        this.ec1ToggleButton.Visibility = Visibility.Visible;
      }

      // pcie second X16
      if (this.pcie2ndX16ToggleButton.Visibility != Visibility.Visible)
      {
        this.pcie2ndX16ToggleButton.Visibility = Visibility.Visible;
      }

      // ec 2
      if (ec2MotherboardLayoutPosition !=
          MotherboardLayoutComponentPositions.Unknown)
      {
        // Ec 2's visibility follows the same Unknown test that decided above whether it got an
        // index, so a shown ec 2 always carries this call's index 7.
        if (this.ec2ToggleButton.Visibility != Visibility.Visible)
        {
          this.ec2ToggleButton.Visibility = Visibility.Visible;
        }
      }
      else
      {
        // Hidden keeps ec 2's layout space. Its margin is still chosen below, through the
        // BackOfLastPCIeSlot default.
        if (this.ec2ToggleButton.Visibility != Visibility.Hidden)
        {
          this.ec2ToggleButton.Visibility = Visibility.Hidden;
        }
      }

      // system 2
      if (this.system2ToggleButton.Visibility != Visibility.Visible)
      {
        this.system2ToggleButton.Visibility = Visibility.Visible;
      }

      // (Left, Top, Right, Bottom)

      // system 1
      this.system1ToggleButton.Margin = new Thickness(15, 312, 209, 18);

      // pch
      switch (pchMotherboardLayoutPosition)
      {
        // The pch, ec 1 and ec 2 switches use the same margin for the same position.
        // LeftSideOfATXPowerConnector24pin, for example, is (200, 157, 24, 171) in all three, so
        // two components given that position land on the same spot.
        case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin:
          this.pchToggleButton.Margin = new Thickness(200, 157, 24, 171);
          break;
        // This second left-of-connector slot is the first moved 37 units down: Top 157 becomes 194
        // and Bottom 171 becomes 134.
        case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin2:
          this.pchToggleButton.Margin = new Thickness(200, 194, 24, 134);
          break;
        // PCH, Unknown and any unlisted value fall back to the pch margin (191, 247, 49, 83) used
        // by the six-input layouts.
        case MotherboardLayoutComponentPositions.PCH:
        default:
          this.pchToggleButton.Margin = new Thickness(191, 247, 49, 83);
          break;
      }

      // cpu
      this.cpuToggleButton.Margin = new Thickness(153, 90, 71, 240);

      // pcie X16
      this.pcieX16ToggleButton.Margin = new Thickness(97, 204, 127, 126);

      // vrm
      switch (vrmMotherboardLayoutPosition)
      {
        case MotherboardLayoutComponentPositions.FrontOfCPU:
          this.vrmToggleButton.Margin = new Thickness(153, 24, 71, 306);
          break;
        case MotherboardLayoutComponentPositions.RightSideOfCPU:
        default:
          this.vrmToggleButton.Margin = new Thickness(58, 90, 166, 240);
          break;
      }

      // ec 1
      switch (ec1MotherboardLayoutPosition)
      {
        // The defaults differ between the two EC switches. Ec 1 falls back to
        // RightSideOfATXPowerConnector24pin, with Left 213 and Top 39. Ec 2 falls back to
        // BackOfLastPCIeSlot, with Top 327 and Bottom 1.
        case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin:
          this.ec1ToggleButton.Margin = new Thickness(200, 157, 24, 171);
          break;
        case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin2:
          this.ec1ToggleButton.Margin = new Thickness(200, 194, 24, 134);
          break;
        // Top 327 with Bottom 1 puts ec 1 at the lower edge of the layout area, between the Left
        // 117 and Right 107 margins.
        case MotherboardLayoutComponentPositions.BackOfLastPCIeSlot:
          this.ec1ToggleButton.Margin = new Thickness(117, 327, 107, 1);
          break;
        case MotherboardLayoutComponentPositions.FrontOfCPU:
          // FrontOfCPU gives ec 1 the same margin, (153, 24, 71, 306), as a VRM placed at
          // FrontOfCPU.
          this.ec1ToggleButton.Margin = new Thickness(153, 24, 71, 306);
          // appears at left side in front of CPU
          this.ec1ToggleButton.DockPosition = Dock.Left;
          // DockPosition is assigned only in the FrontOfCPU case. Every other case leaves whatever
          // value the button already had.
          break;
        case MotherboardLayoutComponentPositions.PCH:
          this.ec1ToggleButton.Margin = new Thickness(191, 247, 49, 83);
          break;
        // RightSideOfATXPowerConnector24pin, Unknown and any unlisted value share this margin.
        case MotherboardLayoutComponentPositions.RightSideOfATXPowerConnector24pin:
        default:
          this.ec1ToggleButton.Margin = new Thickness(213, 39, 11, 291);
          break;
      }

      // pcie second X16
      this.pcie2ndX16ToggleButton.Margin = new Thickness(97, 274, 127, 56);

      // ec 2
      switch (ec2MotherboardLayoutPosition)
      {
        // Ec 2 lists the same five positions as ec 1 with the same margins, but a different
        // fallback.
        case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin:
          this.ec2ToggleButton.Margin = new Thickness(200, 157, 24, 171);
          break;
        case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin2:
          this.ec2ToggleButton.Margin = new Thickness(200, 194, 24, 134);
          break;
        case MotherboardLayoutComponentPositions.RightSideOfATXPowerConnector24pin:
          this.ec2ToggleButton.Margin = new Thickness(213, 39, 11, 291);
          break;
        // As with ec 1, DockPosition is set only for FrontOfCPU and otherwise keeps its previous
        // value.
        case MotherboardLayoutComponentPositions.FrontOfCPU:
          this.ec2ToggleButton.Margin = new Thickness(153, 24, 71, 306);
          // appears at left side in front of CPU
          this.ec2ToggleButton.DockPosition = Dock.Left;
          break;
        // BackOfLastPCIeSlot is also where an Unknown ec 2 is placed, though that button is
        // hidden.
        case MotherboardLayoutComponentPositions.BackOfLastPCIeSlot:
        default:
          this.ec2ToggleButton.Margin = new Thickness(117, 327, 107, 1);
          break;
      }

      // system 2
      this.system2ToggleButton.Margin = new Thickness(209, 312, 11, 18);
    }

    /// <summary>
    /// Change temperature position4 AMD temperature input count6 ATX4 m.GID9XXX06XX.
    /// </summary>
    /// <param name="pchMotherboardLayoutPosition">Position of the PCH motherboard layout.</param>
    /// <param name="vrmMotherboardLayoutPosition">Position of the VRM motherboard layout.</param>
    private void ChangePosition4AmdTemperatureInputCount6ATX4MGID9XXX06XX(
      MotherboardLayoutComponentPositions pchMotherboardLayoutPosition,
      MotherboardLayoutComponentPositions vrmMotherboardLayoutPosition)
    {
      // This is the same six-input setup as the GID4XXX06XX method except for the order: system 1,
      // pch, cpu, pcie X16, vrm, system 2. Pch therefore gets index 1 and system 2 index 5, where
      // that method gives them 5 and 1. The visibility handling and margins below match that
      // method.
      int iTemperatureInputIndex = 0;
      string sTemperatureTitle = string.Empty;

      // system 1
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.system1ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.system1ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.system1ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.System_1;
      this.system1ToggleButton.ECControlStatus = false;
      // As in the other six-input method, every used input is non-EC and enabled without
      // condition.
      this.system1ToggleButton.IsEnabled = true;

      // pch
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.pchToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.pchToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.pchToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.PCH;
      this.pchToggleButton.ECControlStatus = false;
      this.pchToggleButton.IsEnabled = true;

      // cpu
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.cpuToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.cpuToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.cpuToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.Processor;
      this.cpuToggleButton.ECControlStatus = false;
      this.cpuToggleButton.IsEnabled = true;

      // pcie X16
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.pcieX16ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.pcieX16ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.pcieX16ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.PCIEX16_1;
      this.pcieX16ToggleButton.ECControlStatus = false;
      this.pcieX16ToggleButton.IsEnabled = true;

      // vrm
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.vrmToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.vrmToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.vrmToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.VRM;
      this.vrmToggleButton.ECControlStatus = false;
      this.vrmToggleButton.IsEnabled = true;

      // system 2
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.system2ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      // System 2 is last here, so it takes index 5.
      this.system2ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.system2ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.System_2;
      this.system2ToggleButton.ECControlStatus = false;
      this.system2ToggleButton.IsEnabled = true;

      // system 1
      if (this.system1ToggleButton.Visibility != Visibility.Visible)
      {
        this.system1ToggleButton.Visibility = Visibility.Visible;
      }

      // system 2
      if (this.system2ToggleButton.Visibility != Visibility.Visible)
      {
        this.system2ToggleButton.Visibility = Visibility.Visible;
      }

      // cpu
      if (this.cpuToggleButton.Visibility != Visibility.Visible)
      {
        this.cpuToggleButton.Visibility = Visibility.Visible;
      }

      // pcie X16
      if (this.pcieX16ToggleButton.Visibility != Visibility.Visible)
      {
        this.pcieX16ToggleButton.Visibility = Visibility.Visible;
      }

      // vrm
      if (vrmMotherboardLayoutPosition !=
          MotherboardLayoutComponentPositions.Unknown)
      {
        // An Unknown VRM is hidden but still holds index 4 and its title from above.
        if (this.vrmToggleButton.Visibility != Visibility.Visible)
        {
          this.vrmToggleButton.Visibility = Visibility.Visible;
        }
      }
      else
      {

        if (this.vrmToggleButton.Visibility != Visibility.Hidden)
        {
          this.vrmToggleButton.Visibility = Visibility.Hidden;
        }
      }

      // pch
      if (pchMotherboardLayoutPosition !=
          MotherboardLayoutComponentPositions.Unknown)
      {
        if (this.pchToggleButton.Visibility != Visibility.Visible)
        {
          this.pchToggleButton.Visibility = Visibility.Visible;
        }
      }
      else
      {
        if (this.pchToggleButton.Visibility != Visibility.Hidden)
        {
          this.pchToggleButton.Visibility = Visibility.Hidden;
        }
      }

      // ec 1
      this.ec1ToggleButton.ECControlStatus = false;
      // The EC buttons and the second PCIe button receive no index in this layout. They are
      // disabled and cleared of EC control before being hidden.
      this.ec1ToggleButton.IsEnabled = false;

      // pcie second X16
      this.pcie2ndX16ToggleButton.ECControlStatus = false;
      this.pcie2ndX16ToggleButton.IsEnabled = false;

      // ec 2
      this.ec2ToggleButton.ECControlStatus = false;
      this.ec2ToggleButton.IsEnabled = false;

      // Only Visible buttons are switched to Hidden. Collapsed ones stay Collapsed.
      if (this.ec1ToggleButton.Visibility == Visibility.Visible)
      {
        this.ec1ToggleButton.Visibility = Visibility.Hidden;
      }

      if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible)
      {
        this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
      }

      if (this.ec2ToggleButton.Visibility == Visibility.Visible)
      {
        this.ec2ToggleButton.Visibility = Visibility.Hidden;
      }

      // The VGA button is hidden here, as in the GID4XXX06XX method.
      this.HideButton4VGA();

      // (Left, Top, Right, Bottom)

      // system 1
      this.system1ToggleButton.Margin = new Thickness(15, 312, 209, 18);

      // cpu
      this.cpuToggleButton.Margin = new Thickness(153, 90, 71, 240);

      // pcie X16
      this.pcieX16ToggleButton.Margin = new Thickness(97, 204, 127, 126);

      // vrm
      switch (vrmMotherboardLayoutPosition)
      {
        // The VRM margins are the same two choices used by the other layouts.
        case MotherboardLayoutComponentPositions.FrontOfCPU:
          this.vrmToggleButton.Margin = new Thickness(153, 24, 71, 306);
          break;
        case MotherboardLayoutComponentPositions.RightSideOfCPU:
        default:
          this.vrmToggleButton.Margin = new Thickness(58, 90, 166, 240);
          break;
      }

      // pch
      this.pchToggleButton.Margin = new Thickness(191, 247, 49, 83);

      // system 2
      this.system2ToggleButton.Margin = new Thickness(209, 312, 11, 18);

      // ec 1
      this.ec1ToggleButton.Margin = new Thickness(0, 0, 0, 0);

      // pcie second X16
      this.pcie2ndX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);

      // ec 2
      this.ec2ToggleButton.Margin = new Thickness(0, 0, 0, 0);
    }

    /// <summary>
    /// Change temperature position4 AMD temperature input count5.
    /// </summary>
    private void ChangePosition4AmdTemperatureInputCount5()
    {
      // Five inputs are numbered 0 to 4: system 1, pch, cpu, vrm, system 2. Pcie X16 gets no index
      // here and is disabled and hidden along with the EC and second PCIe buttons. The method
      // takes no position arguments, so every visibility and margin below is fixed.
      int iTemperatureInputIndex = 0;
      string sTemperatureTitle = string.Empty;

      // system 1
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.system1ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.system1ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.system1ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.System_1;
      this.system1ToggleButton.ECControlStatus = false;
      this.system1ToggleButton.IsEnabled = true;

      // pch
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.pchToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.pchToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.pchToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.PCH;
      this.pchToggleButton.ECControlStatus = false;
      this.pchToggleButton.IsEnabled = true;

      // cpu
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.cpuToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.cpuToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.cpuToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.Processor;
      this.cpuToggleButton.ECControlStatus = false;
      this.cpuToggleButton.IsEnabled = true;

      // vrm
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.vrmToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.vrmToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      this.vrmToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.VRM;
      this.vrmToggleButton.ECControlStatus = false;
      this.vrmToggleButton.IsEnabled = true;

      // system 2
      RetrieveTemperatureTitle(iTemperatureInputIndex, out sTemperatureTitle);
      this.system2ToggleButton.TemperatureTitle =
        sTemperatureTitle;
      this.system2ToggleButton.TemperatureInputIndex =
        iTemperatureInputIndex++;
      // In this layout the system 2 button reports TemperatureInputPositions.VSOC instead of
      // System_2. Code reading its TemperatureInputPosition sees VSOC even though the field is the
      // system 2 button.
      this.system2ToggleButton.TemperatureInputPosition =
        TemperatureInputPositions.VSOC;
      this.system2ToggleButton.ECControlStatus = false;
      this.system2ToggleButton.IsEnabled = true;

      // system 1
      if (this.system1ToggleButton.Visibility != Visibility.Visible)
      {
        this.system1ToggleButton.Visibility = Visibility.Visible;
      }

      // pch
      if (this.pchToggleButton.Visibility != Visibility.Visible)
      {
        // All five used buttons are shown without any position check.
        this.pchToggleButton.Visibility = Visibility.Visible;
      }

      // cpu
      if (this.cpuToggleButton.Visibility != Visibility.Visible)
      {
        this.cpuToggleButton.Visibility = Visibility.Visible;
      }

      // vrm
      if (this.vrmToggleButton.Visibility != Visibility.Visible)
      {
        this.vrmToggleButton.Visibility = Visibility.Visible;
      }

      // system 2
      if (this.system2ToggleButton.Visibility != Visibility.Visible)
      {
        this.system2ToggleButton.Visibility = Visibility.Visible;
      }

      // pcie X16
      this.pcieX16ToggleButton.ECControlStatus = false;
      // Pcie X16 gets the same treatment as the EC buttons, cleared and disabled, because it takes
      // no input index in this layout.
      this.pcieX16ToggleButton.IsEnabled = false;

      // ec 1
      this.ec1ToggleButton.ECControlStatus = false;
      this.ec1ToggleButton.IsEnabled = false;

      // pcie second X16
      this.pcie2ndX16ToggleButton.ECControlStatus = false;
      this.pcie2ndX16ToggleButton.IsEnabled = false;

      // ec 2
      this.ec2ToggleButton.ECControlStatus = false;
      this.ec2ToggleButton.IsEnabled = false;

      // A button already Collapsed is not touched; only a Visible one becomes Hidden.
      if (this.pcieX16ToggleButton.Visibility == Visibility.Visible)
      {
        this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
      }

      if (this.ec1ToggleButton.Visibility == Visibility.Visible)
      {
        this.ec1ToggleButton.Visibility = Visibility.Hidden;
      }

      if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible)
      {
        this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
      }

      if (this.ec2ToggleButton.Visibility == Visibility.Visible)
      {
        this.ec2ToggleButton.Visibility = Visibility.Hidden;
      }

      // The VGA button is hidden here, as in the six-input layouts.
      this.HideButton4VGA();

      // (Left, Top, Right, Bottom)
      this.pchToggleButton.DockPosition = Dock.Left;
      // Pch is docked Left and cpu Right on every call. No other method here sets DockPosition for
      // these two buttons, so they keep these values after a different layout is applied. The
      // margins below form a different arrangement. Cpu (125, 170, 99, 160) and system 2 (211,
      // 170, 13, 160) share Top and Bottom, which puts system 2 on the same row, 86 units to the
      // right.
      this.cpuToggleButton.DockPosition = Dock.Right;

      // system 1
      this.system1ToggleButton.Margin = new Thickness(26, 53, 198, 277);

      // pch
      this.pchToggleButton.Margin = new Thickness(37, 239, 187, 91);

      // cpu
      this.cpuToggleButton.Margin = new Thickness(125, 170, 99, 160);

      // vrm
      this.vrmToggleButton.Margin = new Thickness(181, 100, 43, 230);

      // system 2
      this.system2ToggleButton.Margin = new Thickness(211, 170, 13, 160);

      // pcie X16
      this.pcieX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);

      // ec 1
      this.ec1ToggleButton.Margin = new Thickness(0, 0, 0, 0);

      // pcie second X16
      this.pcie2ndX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);

      // ec 2
      this.ec2ToggleButton.Margin = new Thickness(0, 0, 0, 0);
    }
  }
}
